/*
 * Prepares the fields of the send-this-page-to-a-friend mail (Title, To, From, Subject and Body)
 * on the PortalMailUI base, then returns the base Render output. When UserName is not blank, the
 * account is loaded by name through the UserAccountSelect stored procedure. Its Email becomes the
 * sender and its first and last names sign the body. Otherwise the sender is left empty. The body
 * holds an HTML-encoded link to Url and an optional footer that credits the software.
 */
using System;
using System.Data;
using System.Text;
using System.Web;

using PortalComponent.BL;
using PortalComponent.UI;

namespace PortalComponent.UI.Module.PageBar
{
	/// <summary>
	/// 发送邮件到朋友UI
	/// </summary>
	public class EmailToUI: PortalMailUI
    {
        #region 成员  
		/// <see cref="UserName"/>
        private string mUserName = "";
		/// <see cref="Url"/>
        private string mUrl = "";		
	    #endregion

        #region 属性
        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName
        {
            // Render calls Trim on this value, so it must not be null when Render runs.
            get { return mUserName; }
            set { mUserName = value; }
        }        
        
	    /// <summary>
	    /// URL地址
	    /// </summary>
		public string Url
		{
			// Render treats a null Url as an empty string.
			get { return mUrl; }
			set { mUrl = value; }
		}
	    #endregion

        #region 构造
        /// <summary>
		/// 初始构造函数
		/// </summary>
		public EmailToUI(): base()
		{
		}
		/// <summary>
		/// 对应于用 new 创建的对象而进行的构造函数调用
		/// </summary>
		public EmailToUI(string pBaseUrl, string pClientImagesLogicalPath, string pUserName, string pUrl
            ): base(pUserName,pBaseUrl,pClientImagesLogicalPath)
		{
            // The user name is passed to the base constructor and is also kept here for the
            // account lookup in Render.
            mUserName = pUserName;
			mUrl = pUrl;
		}
        #endregion
        
        #region 输出UI
        /// <summary>
        /// 呈现内容
        /// </summary>
        /// <returns></returns>
        public override string Render()
        {
            string mStrRet = "";
            try
            {
                StringBuilder mSbRet = new StringBuilder("");
                // The footer starts with a horizontal rule and is cleared when
                // CommonHelper.RenderPoweredBy is false.
                string mStrPoweredBy = string.Format("<hr size='1' />{0}"
                       ,"Powered by <a class='PoweredBy' href='http://www.ralreria.example'>RALRERIA CMS</a>");
                if (!CommonHelper.RenderPoweredBy)
                {
                    mStrPoweredBy = "";
                }
                // The URL is encoded once and used for both the single-quoted href and the link
                // text, so characters such as & and ' appear as entities in both places.
                string mStrUrlHtml = HttpUtility.HtmlEncode(mUrl ?? "");

                if (mUserName.Trim().Length > 0)
                {
                    // The account is looked up by the Name parameter on the built-in connection
                    // string.
                    PortalComponent.BL.DataAccess.ExecuteStoredProcedure mDataAccess = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "UserAccountSelect", new PortalHashTable("Name", mUserName));
                    DataTable mDtUserAccount = (DataTable)mDataAccess.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                    // Only the first matching row is used; with no rows, none of the mail fields
                    // are set here before base.Render runs.
                    if (mDtUserAccount.Rows.Count >= 1)
                    {
                        DataRow mDrUserAccount = mDtUserAccount.Rows[0];
                        /////////////发信内容区
                        Title = CommonHelper.GetResourceString("PageClose_CS_Render_EmailToDescription", "将本页发送给朋友");
                        To = "";
                        // The stored Email, passed through ReplaceNullString, becomes the sender
                        // address.
                        From = CommonHelper.ReplaceNullString(mDrUserAccount["Email"].ToString());
                        Subject = CommonHelper.GetResourceString("PageClose_CS_Render_EmailToSubject", "看看这是不是你感兴趣的东西");
                        // The first and last names are HTML-encoded and separated by a space,
                        // while the footer is inserted as markup without encoding.
                        Body = string.Format("<a href='{0}'>{0}</a><br/><br/><br/><br/><br/><br/><br/><br/>{1} {2}{3}"
                            , mStrUrlHtml, HttpUtility.HtmlEncode(CommonHelper.ReplaceNullString(mDrUserAccount["FirstName"].ToString())), HttpUtility.HtmlEncode(CommonHelper.ReplaceNullString(mDrUserAccount["LastName"].ToString())), mStrPoweredBy);
                    }
                }
                else
                {
                    Title = CommonHelper.GetResourceString("PageClose_CS_Render_EmailToDescription", "将本页发送给朋友");
                    To = "";
                    From = "";
                    Subject = CommonHelper.GetResourceString("PageClose_CS_Render_EmailToSubject", "看看这是不是你感兴趣的东西");
                    Body = string.Format("<a href='{0}'>{0}</a><br/><br/><br/><br/><br/><br/><br/><br/>{1}"
                        , mStrUrlHtml, mStrPoweredBy);
                }                
                // The base class renders the mail form from the fields set above.
                mStrRet = base.Render(); 
            }
            catch (Exception ex)
            {
                mStrRet = "";
                // The exception propagates to the caller, so no string is returned in that case.
                throw ex;
            }
            return mStrRet;
        }
        #endregion        	    
	}
}
