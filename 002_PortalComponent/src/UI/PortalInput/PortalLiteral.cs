/*
 * Renders plain text: the trimmed title plus a newline, wrapped by the attached PortalTableElement
 * when one is set, otherwise returned as it is. It works like PortalCaption without the colon.
 */
using System;
using System.Text;

namespace PortalComponent.UI.PortalInput
{
    public class PortalLiteral : PortalComponentBase
    {
        private string mTitle = "";
        public string Title
        {
            get { return this.mTitle; }
            set { this.mTitle = value; }
        }

        private PortalTableElement mPortalTableElement = null;
        public PortalTableElement PortalTableElement
        {
            get { return this.mPortalTableElement; }
            set { this.mPortalTableElement = value; }
        }

        public PortalLiteral()
        {
        }

        public PortalLiteral(string pTitle)
        {
            mTitle = pTitle;
        }
        public PortalLiteral(string pTitle, PortalTableElement pPortalTableElement)
            :this(pTitle)
        {
            mPortalTableElement =pPortalTableElement;
        }

        public string Render()
        {
            StringBuilder sb = new StringBuilder("");
            StringBuilder sbControl = new StringBuilder("");

            // Trim writes back into mTitle, so Title reads trimmed after Render, and a null Title
            // throws at this call. For Title " Total " the output is Total followed by a newline.
            mTitle = mTitle.Trim();

            sbControl.AppendFormat("{0}\n", mTitle);

            if (mPortalTableElement != null)
                sb.Append(mPortalTableElement.Render(sbControl.ToString()));
            else
                sb.Append(sbControl.ToString());

            return sb.ToString();
        }
    }
}
