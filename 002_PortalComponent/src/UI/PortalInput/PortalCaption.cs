/*
 * Renders a caption as HTML text: the trimmed title, then a full-width colon unless RenderColon is
 * false, then a newline. When a PortalTableElement is attached, that fragment is passed to its
 * Render for wrapping; otherwise it is returned as it is.
 */
using System;
using System.Text;

namespace PortalComponent.UI.PortalInput
{
    public class PortalCaption : PortalComponentBase
    {
        private string mTitle = "";
        public string Title
        {
            get { return this.mTitle; }
            set { this.mTitle = value; }
        }

        /// <summary>
        /// True by default, so every constructor without pRenderColon produces the colon.
        /// </summary>
        private bool mRenderColon = true;
        public bool RenderColon
        {
            get { return this.mRenderColon; }
            set { this.mRenderColon = value; }
        }

        private PortalTableElement mPortalTableElement = null;
        public PortalTableElement PortalTableElement
        {
            get { return this.mPortalTableElement; }
            set { this.mPortalTableElement = value; }
        }

        public PortalCaption()
        {
        }

        public PortalCaption(string pTitle)
        {
            mTitle = pTitle;
        }
        public PortalCaption(string pTitle, PortalTableElement pPortalTableElement)
            :this(pTitle)
        {
            mPortalTableElement =pPortalTableElement;
        }
        public PortalCaption(string pTitle, bool pRenderColon, PortalTableElement pPortalTableElement)
            :this(pTitle, pPortalTableElement)
        {
            mRenderColon = pRenderColon;
        }

        public string Render()
        {
            StringBuilder sb = new StringBuilder("");
            StringBuilder sbControl = new StringBuilder("");

            // Trim writes back to mTitle, so Title reads trimmed after Render. A null Title makes
            // this call throw.
            mTitle = mTitle.Trim();

            // For Title " Name " this gives Name followed by the full-width colon and a newline,
            // or Name and a newline when the colon is off.
            if(mRenderColon)
                sbControl.AppendFormat("{0}：\n", mTitle);
            else
                sbControl.AppendFormat("{0}\n", mTitle);

            if (mPortalTableElement != null)
                sb.Append(mPortalTableElement.Render(sbControl.ToString()));
            else
                sb.Append(sbControl.ToString());

            return sb.ToString();
        }
    }
}
