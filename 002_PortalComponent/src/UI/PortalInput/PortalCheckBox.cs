/*
 * Builds the HTML for one checkbox input, optionally wrapped by a PortalTableElement. Name can
 * carry a name and an id separated by a pipe. GetName and GetId split it, so the name and id
 * attributes, both prefixed with check, can differ, and ClientSideName exposes the id form for
 * other controls' scripts. PostBackValue decides the checked state. ReadOnly adds a click handler
 * that returns false, plus a small script that defines it. Render trims the stored strings in
 * place, so it changes the object it renders.
 */
using System;
using System.Text;

namespace PortalComponent.UI.PortalInput
{
    public class PortalCheckBox : PortalComponentBase
    {
        private string mName = "";
        public string Name
        {
            get { return this.mName; }
            set { this.mName = value; }
        }

        private string mClass = "";
        public string Class
        {
            get { return this.mClass; }
            set { this.mClass = value; }
        }

        private string mClientSideEvent = "";
        public string ClientSideEvent
        {
            get { return this.mClientSideEvent; }
            set { this.mClientSideEvent = value; }
        }

        private string mMiscProperty = "";
        public string MiscProperty
        {
            get { return this.mMiscProperty; }
            set { this.mMiscProperty = value; }
        }

        private PortalTableElement mPortalTableElement = null;
        public PortalTableElement PortalTableElement
        {
            get { return this.mPortalTableElement; }
            set { this.mPortalTableElement = value; }
        }

        /// <summary>
        /// Render compares this case-insensitively: only on or 1 produces the checked attribute,
        /// and any other text leaves the box unchecked.
        /// </summary>
        private string mPostBackValue = "";
        public string PostBackValue
        {
            get { return this.mPostBackValue; }
            set { this.mPostBackValue = value; }
        }

        /// <summary>
        /// Uses GetId on the stored Name, so spaces around it stay in the result until Render trims
        /// them. For Name user|u-1 this returns checku-1.
        /// </summary>
        public string ClientSideName
        {
            get { return string.Format("check{0}", this.GetId(mName)); }
        }

        private bool mReadOnly = false;
        public bool ReadOnly
        {
            get { return this.mReadOnly; }
            set { this.mReadOnly = value; }
        }

        public PortalCheckBox()
        {
        }

        public PortalCheckBox(string pName, string pClass)
        {
            mName = pName;
            mClass = pClass;
        }
        public PortalCheckBox(string pName, string pClass, PortalTableElement pPortalTableElement)
            :this(pName, pClass)
        {
            mPortalTableElement = pPortalTableElement;
        }
        /// <summary>
        /// Here the third string is the post-back value, not the client-side event. The four-string
        /// overload takes the event first and then the post-back value.
        /// </summary>
        public PortalCheckBox(string pName, string pClass, string pPostBackValue)
            :this(pName, pClass)
        {
            mPostBackValue = pPostBackValue;
        }
        public PortalCheckBox(string pName, string pClass, string pClientSideEvent, PortalTableElement pPortalTableElement)
            :this(pName, pClass, pPortalTableElement)
        {
            mClientSideEvent = pClientSideEvent;
        }
        public PortalCheckBox(string pName, string pClass, string pClientSideEvent, string pPostBackValue)
            :this(pName, pClass, pPostBackValue)
        {
            mClientSideEvent = pClientSideEvent;
        }
        public PortalCheckBox(string pName, string pClass, PortalTableElement pPortalTableElement, string pPostBackValue)
            :this(pName, pClass, pPortalTableElement)
        {
            mPostBackValue = pPostBackValue;
        }
        public PortalCheckBox(string pName, string pClass, string pClientSideEvent, string pMiscProperty, PortalTableElement pPortalTableElement)
            :this(pName, pClass, pClientSideEvent, pPortalTableElement)
        {
            mMiscProperty = pMiscProperty;
        }
        /// <summary>
        /// The five strings are read as name, class, client-side event, misc property and post-back
        /// value, in that order.
        /// </summary>
        public PortalCheckBox(string pName, string pClass, string pClientSideEvent, string pMiscProperty, string pPostBackValue)
            :this(pName, pClass, pClientSideEvent, pPostBackValue)
        {
            mMiscProperty = pMiscProperty;
        }
        public PortalCheckBox(string pName, string pClass, string pClientSideEvent, PortalTableElement pPortalTableElement, string pPostBackValue)
            :this(pName, pClass, pPortalTableElement, pPostBackValue)
        {
            mClientSideEvent = pClientSideEvent;
        }
        public PortalCheckBox(string pName, string pClass, string pClientSideEvent, PortalTableElement pPortalTableElement, string pPostBackValue, bool pReadOnly)
            :this(pName, pClass, pPortalTableElement, pPostBackValue)
        {
            mClientSideEvent = pClientSideEvent;
            mReadOnly = pReadOnly;
        }
        public PortalCheckBox(string pName, string pClass, string pClientSideEvent, string pMiscProperty, PortalTableElement pPortalTableElement, string pPostBackValue)
            :this(pName, pClass, pClientSideEvent, pMiscProperty, pPortalTableElement)
        {
            mPostBackValue = pPostBackValue;
        }
        public PortalCheckBox(string pName, string pClass, string pClientSideEvent, string pMiscProperty, PortalTableElement pPortalTableElement, string pPostBackValue, bool pReadOnly)
            :this(pName, pClass, pClientSideEvent, pMiscProperty, pPortalTableElement)
        {
            mPostBackValue = pPostBackValue;
            mReadOnly = pReadOnly;
        }

        public string Render()
        {
            StringBuilder sb = new StringBuilder("");
            StringBuilder sbControl = new StringBuilder("");


            string sbPostBack = "";
            string sbOnKeyDown = "";


            mName = mName.Trim();
            mClass = mClass.Trim();
            mClientSideEvent = mClientSideEvent.Trim();
            mMiscProperty = mMiscProperty.Trim();

            // The value passes through CommonHelper.ReplaceNullString before trimming, and the
            // trimmed result is stored back, so PostBackValue reads trimmed afterwards.
            mPostBackValue = CommonHelper.ReplaceNullString(mPostBackValue).Trim();
            if (mPostBackValue.ToLower() == "on" || mPostBackValue.ToLower() == "1")
                sbPostBack = "checked";
            else
                sbPostBack = "";



            // Every checkbox gets the same key handler, which calls CharactorNumberInputValidate
            // with false; this output does not define that function.
            sbOnKeyDown = "onkeydown='javascript:return CharactorNumberInputValidate(event,false)'";




            // For Name user|u-1, name becomes user and Id becomes u-1, so the input gets name
            // checkuser and id checku-1. Without a pipe, both equal the whole Name.
            string name = this.GetName(mName);
            string Id = this.GetId(mName);
            // In read-only mode the onclick returns the result of a per-checkbox function named
            // after the id with hyphens turned into underscores, such as u_1ReadOnly, because a
            // hyphen is not allowed in a JavaScript identifier. Returning false cancels the click,
            // so the checked state does not change.
            if (mReadOnly)
                sbControl.AppendFormat("<input class='{0}' type='checkbox' name='check{1}' id='check{2}' {3} {4} {5} {6} onclick='javascript:return {7}ReadOnly();' />\n", mClass, name, Id, mClientSideEvent, mMiscProperty, sbPostBack, sbOnKeyDown, Id.Replace("-", "_"));
            else
                sbControl.AppendFormat("<input class='{0}' type='checkbox' name='check{1}' id='check{2}' {3} {4} {5} {6} />\n", mClass, name, Id, mClientSideEvent, mMiscProperty, sbPostBack, sbOnKeyDown);

            if (mPortalTableElement != null)
                sb.Append(mPortalTableElement.Render(sbControl.ToString()));
            else
                sb.Append(sbControl.ToString());

            // The function is emitted after the control, and after any table wrapping, inside a
            // CDATA section hidden in an HTML comment. It only has to exist by the time the user
            // clicks.
            if (mReadOnly)
            {
                sb.Append("<script type='text/javascript'> \n");
                sb.Append("<!-- <![CDATA[ \n");
                sb.AppendFormat("function {0}ReadOnly() \n", Id.Replace("-", "_"));
                sb.Append("{ \n");
                sb.Append("return false; \n");
                sb.Append("} \n");
                sb.Append("// ]]> --> \n");
                sb.Append("</script> \n\n");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns the text before the first pipe, or the whole input when there is no pipe. An
        /// input that starts with a pipe gives an empty name.
        /// </summary>
        private string GetName(string pNameId)
        {
            string result = pNameId;
            if (pNameId.IndexOf('|') == -1)
            {
                result = pNameId;
            }
            else
            {
                try
                {
                    result = pNameId.Split('|')[0];
                }
                catch
                {
                    result = pNameId;
                }
            }

            return result;
        }
        /// <summary>
        /// Returns the text between the first and second pipe, so a|b|c gives b. With no pipe the
        /// whole input is returned, and a trailing pipe gives an empty id.
        /// </summary>
        private string GetId(string pNameId)
        {
            string result = pNameId;
            if (pNameId.IndexOf('|') == -1)
            {
                result = pNameId;
            }
            else
            {
                try
                {
                    result = pNameId.Split('|')[1];
                }
                catch
                {
                    result = pNameId;
                }
            }

            return result;
        }
    }
}
