/*
 * Collects the HTML of several input controls into one buffer, in the order the Add methods are
 * called, and Render returns it and clears the state for reuse. Two pieces of state link the
 * calls. The latest caption title becomes the default validator target for later text boxes and
 * passwords. The latest checkbox is passed to later controls' Render so they can tie themselves to
 * it. Each Add renders its control at once, so changes made to a control after adding it do not
 * appear.
 */
using System;
using System.Text;

namespace PortalComponent.UI.PortalInput
{
    public class PortalInput : PortalComponentBase
    {
        private string mName = "";
        private StringBuilder mStringBuilder = new StringBuilder("");

        /// <summary>
        /// Stays set for every control added after the checkbox, until another checkbox replaces it
        /// or Render clears it.
        /// </summary>
        PortalCheckBox mPortalCheckBox = null;
        public PortalInput()
        {
        }


        public void AddCheckBox(PortalCheckBox pPortalCheckBox)
        {
            mPortalCheckBox = pPortalCheckBox;
            mStringBuilder.Append(pPortalCheckBox.Render());
        }
        public void AddCaption(PortalCaption pPortalCaption)
        {
            mName = pPortalCaption.Title;
            mStringBuilder.Append(pPortalCaption.Render());
        }
        public void AddLiteral(PortalLiteral pPortalLiteral)
        {
            mStringBuilder.Append(pPortalLiteral.Render());
        }
        public void AddTextBox(PortalTextBox pPortalTextBox)
        {
            
            // The validator's target is filled only when it is empty and a caption title is known,
            // and the untrimmed title is what gets assigned.
            if (pPortalTextBox.PortalValidator != null && pPortalTextBox.PortalValidator.TargetName.Trim().Length == 0 && mName.Trim().Length > 0)
                pPortalTextBox.PortalValidator.TargetName = mName;
            mStringBuilder.Append(pPortalTextBox.Render(mPortalCheckBox));

        }
        public void AddPassword(PortalPassword pPortalPassword)
        {
            
            if (pPortalPassword.PortalValidator != null && pPortalPassword.PortalValidator.TargetName.Trim().Length == 0 && mName.Trim().Length > 0)
                pPortalPassword.PortalValidator.TargetName = mName;
            mStringBuilder.Append(pPortalPassword.Render(mPortalCheckBox));

        }
        public void AddTextArea(PortalTextArea pPortalTextArea)
        {
            mStringBuilder.Append(pPortalTextArea.Render(mPortalCheckBox));

            
        }
        public void AddSelectDate(PortalSelectDate pPortalSelectDate)
        {
            mStringBuilder.Append(pPortalSelectDate.Render(mPortalCheckBox));
        }

        public void AddSelectBox(PortalSelectBox pPortalSelectBox)
        {
            mStringBuilder.Append(pPortalSelectBox.Render(mPortalCheckBox));
        }

        public void AddMultipleSelectBox(PortalMultipleSelectBox pPortalMultipleSelectBox)
        {
            mStringBuilder.Append(pPortalMultipleSelectBox.Render(mPortalCheckBox));
        }
        public void AddPortalDictionaryDataIsland(PortalDictionaryDataIsland pPortalDictionaryDataIsland)
        {
            mStringBuilder.Append(pPortalDictionaryDataIsland.Render());
        }
        public void AddMisc(string pMiscString)
        {
            mStringBuilder.Append(pMiscString);
        }

        public string Render()
        {
            // Clearing the title, the buffer and the checkbox here lets one instance build the
            // next group of controls without carrying anything over.
            string returnString = mStringBuilder.ToString();
            mName = "";
            mStringBuilder.Length = 0;
            mPortalCheckBox = null;
            
            return returnString;
        }
    }
}
