/*
 * Saves a new member registration. A constructor reads the registration form through RegisterUI
 * and captures the stored procedure parameters and the uploaded portrait. It rejects the request
 * at once if the two passwords differ or the captcha fails. Execute then runs the RegisterSave
 * stored procedure with those captured parameters. When a portrait was uploaded, it writes the
 * file to disk and scales it if it is a picture. Because the checks run in the constructors, an
 * instance exists only for a form that passed both.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace PortalComponent.BL
{
    public class RegisterSave : PortalComponentBase
    {
        public string UserAccountPortraitLogicalPath
        {
            get
            {
                return mUserAccountPortraitLogicalPath;
            }
            set
            {
                mUserAccountPortraitLogicalPath = value;
            }
        }
        //Store procedure parameter values
        private PortalHashTable mPortalHashTableStoredProcedureParameterValues = null;
        //头像名称，据此设置头像的存储位置及HTTP响应的路径
        private string mPortraitName = "";
        /// <summary>
        /// Null unless RegisterUI supplies a posted file; when null, Execute skips all file work.
        /// </summary>
        private System.Web.HttpPostedFile mPortrait = null;

        private Boolean mAutoScale = true;

        /// <summary>
        /// Given to RegisterUI before its parameters are built; setting the property after
        /// construction changes nothing already captured by PropertyInit.
        /// </summary>
        private string mUserAccountPortraitLogicalPath = "";

        /// <summary>
        /// 新任务会员注册
        /// </summary>
        /// <param name="pUserAccountPortraitLogicalPath"></param>
        public RegisterSave(string pUserAccountPortraitLogicalPath)
        {
            mUserAccountPortraitLogicalPath = pUserAccountPortraitLogicalPath;
            PropertyInit();
        }

        /// <summary>
        /// 自动注册会员
        /// </summary>
        /// <param name="pUserAccountPortraitLogicalPath"></param>
        /// <param name="pUserName"></param>
        public RegisterSave(string pUserAccountPortraitLogicalPath, string pUserName)
        {
            mUserAccountPortraitLogicalPath = pUserAccountPortraitLogicalPath;
            UserName = pUserName;
            PropertyInit();
        }


        private void PropertyInit()
        {
            try
            {
                PortalComponent.UI.RegisterUI oRegisterUI = new UI.RegisterUI();
                oRegisterUI.UserAccountPortraitLogicalPath = mUserAccountPortraitLogicalPath;

                // All form values are captured here once, and Execute uses this snapshot without
                // reading the form again.
                mPortalHashTableStoredProcedureParameterValues = new PortalHashTable(oRegisterUI.BuildStoredProcedureParameterValues());
                mPortraitName = oRegisterUI.PortraitName;
                mPortrait = oRegisterUI.Portrait;
                mAutoScale = oRegisterUI.AutoScale;

                // String inequality here is ordinal, so case and spaces count; the password check
                // runs before the captcha check, and either failure throws out of the constructor.
                if (oRegisterUI.Password != oRegisterUI.PasswordRetype)
                {
                    throw new Exception(CommonHelper.GetResourceString("RegisterSave_CS_PasswordUnmatch", "两次输入的密码不一致。"));
                }

                //validate of image verification code
                if (!PortalComponent.UI.Captcha.Validate())
                {
                    throw new Exception(CommonHelper.GetResourceString("RegisterSave_CS_CaptchaInvalid", "验证测试没有通过"));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //Execute
        public void Execute()
        {
            try
            {
                //Stored procedure component
                DataAccess.ExecuteStoredProcedure oExecuteStoredProcedure = null;

                //Declares general data object
                Hashtable oHashTable = new Hashtable();

                // The Hashtable returned by the stored procedure is not read; success is only the
                // absence of an exception.
                oExecuteStoredProcedure = new PortalComponent.BL.DataAccess.ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "RegisterSave", mPortalHashTableStoredProcedureParameterValues);
                oHashTable = (Hashtable)oExecuteStoredProcedure.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.HashTable);

                // The file is written only after the stored procedure has completed, so a database
                // error leaves no file, while a file error surfaces after the procedure has
                // already run.
                if (mPortrait != null)
                {
                    //New image file path

                    string mRealPortraitName = System.Web.HttpContext.Current.Server.MapPath(mPortraitName);
                    // PortraitName is mapped from a virtual to a physical path, and its directory
                    // is created when missing, together with any missing parent directories.
                    string mRealTempAttachmentDirectory = System.IO.Path.GetDirectoryName(mRealPortraitName);

                    //Check file directory
                    if (!System.IO.Directory.Exists(mRealTempAttachmentDirectory))
                    {
                        System.IO.Directory.CreateDirectory(mRealTempAttachmentDirectory);
                    }
                    mPortrait.SaveAs(mRealPortraitName);

                    System.IO.FileInfo FileInfo = new System.IO.FileInfo(mRealPortraitName);
                    // Only files that CommonHelper classifies as Picture are scaled, and the
                    // AutoScale value captured from the form is passed through.
                    if (CommonHelper.ResourceType(FileInfo) == PortalComponent.ResourceTypeEnum.Picture)
                    {
                        PortalComponent.CommonHelper.ScalePicture(FileInfo.FullName, mAutoScale);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
