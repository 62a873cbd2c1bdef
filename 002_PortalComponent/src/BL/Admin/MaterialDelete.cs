/*
 * Deletes uploaded image files from a client images folder and builds the in-page confirmation box
 * that asks for such a deletion. MaterialDeleteConfirm.Render emits a script function and a small
 * dialog; its Yes link calls Admin/DeleteMaterial.aspx through a jQuery GET, passing the material
 * name and the stylesheet flag. MaterialDelete takes a comma-separated list of file names, either
 * from the posted delete-confirm form or from one passed name. Its Execute maps each name under
 * the images folder, deletes it only if the path stays inside that folder, and then can rebuild
 * the client stylesheet.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Net.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using PortalComponent.UI;
using PortalComponent.BL;
using PortalComponent.BL.DataAccess;

namespace PortalComponent.BL.Admin
{
	/// <summary>
	/// Holds the folder, the file list and the stylesheet flag from construction, so Execute needs
	/// no input of its own.
	/// </summary>
	public class MaterialDelete : PortalComponentBase, IDelete
	{
		/// <summary>
		/// Stays null when the form list is empty, which makes Execute do nothing.
		/// </summary>
		private string[] mArrayDeleteList = null;
		private string	mClientImagesLogicalPath = "";
		private string	mQueryPersistString = "";
		private bool	mReGenerateClientStyleSheet = false;

		public MaterialDelete()
		{
		}

		/// <summary>
		/// Reads the list from a DeleteConfirm built from the current request;
		/// BuildStoredProcedureParameterValues must run before DeleteList and QueryPersistString
		/// are read.
		/// </summary>
		public MaterialDelete(string pUserName, string pClientImagesLogicalPath, bool pReGenerateClientStyleSheet)
		{
			this.UserName						= pUserName;
			this.mClientImagesLogicalPath		= pClientImagesLogicalPath;
			this.mReGenerateClientStyleSheet	= pReGenerateClientStyleSheet;

			//根据选中的复选框获取以,为分隔符的字符串
			DeleteConfirm dc = new DeleteConfirm();
			dc.BuildStoredProcedureParameterValues();

			// A blank or whitespace-only list leaves mArrayDeleteList null instead of producing
			// one empty entry.
			if (dc.DeleteList.Trim().Length>0) 
				mArrayDeleteList					= dc.DeleteList.Split(',');
			
			this.mQueryPersistString					= dc.QueryPersistString;
		}

		/// <summary>
		/// Splits the given name on commas, so "a.png,b.png" deletes two files; a null name throws
		/// here.
		/// </summary>
		public MaterialDelete(string pUserName, string pClientImagesLogicalPath, string pMaterialName, bool pReGenerateClientStyleSheet)
		{
			this.UserName							= pUserName;
			this.mClientImagesLogicalPath			= pClientImagesLogicalPath;
			this.mReGenerateClientStyleSheet		= pReGenerateClientStyleSheet;

			mArrayDeleteList						= pMaterialName.Split(',');
		}

		public string ClientImagesLogicalPath
		{
			get { return mClientImagesLogicalPath; }
			set	{ mClientImagesLogicalPath = value; }
		}

		public string QueryPersistString
		{
			get { return mQueryPersistString; }
			set	{ mQueryPersistString = value; }
		}

		public bool ReGenerateClientStyleSheet
		{
			get { return mReGenerateClientStyleSheet; }
			set	{ mReGenerateClientStyleSheet = value; }
		}

		/// <summary>
		/// Each name is trimmed and appended straight to the logical path, so that path must end
		/// with a separator, e.g. "~/Images/" + "a.png".
		/// </summary>
		public void Execute()
		{
			try
			{
				if (this.mArrayDeleteList!=null && this.mArrayDeleteList.Length>=1)
				{
					string strBaseFolder			= System.Web.HttpContext.Current.Server.MapPath(this.mClientImagesLogicalPath);
					for(int i=0; i<this.mArrayDeleteList.Length; i++)
					{
						string strDeleteFile		= mArrayDeleteList[i].Trim();

						//生成全路径
						string strFilename			= System.Web.HttpContext.Current.Server.MapPath(string.Format("{0}{1}",this.mClientImagesLogicalPath,strDeleteFile));
						// Names that resolve outside the folder, such as "../web.config", are
						// skipped silently and the loop goes on.
						if (!IsInsideFolder(strFilename, strBaseFolder)) continue;
						// A name with no file behind it is skipped without error.
						if (System.IO.File.Exists(strFilename)) System.IO.File.Delete(strFilename);
					}

					// Runs once after the loop, and only when the list was non-empty.
					if (this.mReGenerateClientStyleSheet==true) CommonHelper.GenerateClientStyleSheet(this.mClientImagesLogicalPath);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Both paths go through GetFullPath, so ".." segments are resolved before comparing. For a
		/// base of C:\site\img the prefix becomes C:\site\img\; C:\site\img\a.png passes, while
		/// C:\site\img2\a.png fails because of the added separator. The comparison ignores case.
		/// </summary>
		private static bool IsInsideFolder(string pFullPath, string pBaseFolder)
		{
			string strBase = Path.GetFullPath(pBaseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return Path.GetFullPath(pFullPath).StartsWith(strBase, StringComparison.OrdinalIgnoreCase);
		}
	}

	/// <summary>
	/// Render needs the request's HttpContext for UrlEncode and a non-null MaterialName, because
	/// Path methods run on it.
	/// </summary>
	public class MaterialDeleteConfirm : PortalComponentBase
	{
		private string	mClientImagesLogicalPath = "";
		private string	mMaterialName = "";
		private bool	mReGenerateClientStyleSheet = false;

		public MaterialDeleteConfirm()
		{
		}

		public MaterialDeleteConfirm(string pUserName, string pBaseUrl, string pClientImagesLogicalPath, string pThisContextPage, string pMaterialName, bool pReGenerateClientStyleSheet)
		{
			this.UserName						= pUserName;
			this.BaseUrl						= pBaseUrl;
			this.mClientImagesLogicalPath		= pClientImagesLogicalPath;
			this.ThisContextPage				= pThisContextPage;
			this.mMaterialName					= pMaterialName;
			this.mReGenerateClientStyleSheet	= pReGenerateClientStyleSheet;
		}

		public string ClientImagesLogicalPath
		{
			get { return mClientImagesLogicalPath; }
			set	{ mClientImagesLogicalPath = value; }
		}

		public string MaterialName
		{
			get { return mMaterialName; }
			set	{ mMaterialName = value; }
		}

		public bool ReGenerateClientStyleSheet
		{
			get { return mReGenerateClientStyleSheet; }
			set	{ mReGenerateClientStyleSheet = value; }
		}

		public string Render()
		{
			string strReturnValue				= "";

			try
			{
				StringBuilder strOut					= new StringBuilder("");
				string FileNameWithoutExt				= Path.GetFileNameWithoutExtension(mMaterialName).Replace("-","_");
				string FileNameOnlyExt					= Path.GetExtension(mMaterialName).Replace(".","");
				// The function suffix is "logo_main_png". The div ids below use the two parts
				// without this escaping, so the ids and the suffix differ when the name holds
				// other characters.
				string FunctionNameSuffix				= ToScriptIdentifier(FileNameWithoutExt + "_" + FileNameOnlyExt);

				strOut.Append("\n\n");
				strOut.Append("<script type='text/javascript'> \n");
				strOut.Append("<!-- <![CDATA[ \n");
				strOut.Append(String.Format("function MaterialDeleteConfirm_{0}() \n",FunctionNameSuffix));
				strOut.Append("{ \n");
				// The bool is written through ToString, so the query ends in "True" or "False".
				strOut.Append(String.Format("var AjaxUrl=\"{0}Admin/DeleteMaterial.aspx?MaterialName={1}&ReGenerateClientStyleSheet={2}\"; \n",this.BaseUrl,System.Web.HttpContext.Current.Server.UrlEncode(this.mMaterialName),this.mReGenerateClientStyleSheet));
				strOut.Append("$.ajax \n");
				strOut.Append("({ \n");
				strOut.Append("type:\"GET\", \n");
				strOut.Append("url:AjaxUrl, \n");
				strOut.Append("success:function(msg) \n");
				strOut.Append("{ \n");
				// The page must answer with exactly "success"; any other text is shown as HTML in
				// the ErrorMessage div.
				strOut.Append("if (msg==\"success\") \n");					
				strOut.Append("{ \n");
				strOut.Append(String.Format("ObjectFadeout(\"div{0}_{1}\",0,\"block\"); \n",FileNameWithoutExt,FileNameOnlyExt));
				strOut.Append(String.Format("ObjectFadeout(\"div{0}_{1}Tool\",0,\"block\"); \n",FileNameWithoutExt,FileNameOnlyExt));
				strOut.Append("} \n");
				strOut.Append("else \n");
				strOut.Append("{ \n");
				strOut.Append(String.Format("ObjectFadein(\"div{0}_{1}ErrorMessage\",0,\"block\"); \n",FileNameWithoutExt,FileNameOnlyExt));
				strOut.Append(String.Format("document.getElementById(\"div{0}_{1}ErrorMessage\").innerHTML=msg; \n",FileNameWithoutExt,FileNameOnlyExt));
				strOut.Append("} \n");
				strOut.Append("} \n");
				strOut.Append("}) \n");
				strOut.Append("} \n");
				strOut.Append("// ]]> --> \n");
				strOut.Append("</script> \n\n");

				// The No link fades out this outer div by the same id.
				strOut.Append(String.Format("<div id='divMaterialDeleteConfirm_{0}_{1}' class='LightLightbox'>",FileNameWithoutExt,FileNameOnlyExt));
				strOut.Append(String.Format("<div class='LightLightboxTitle'>{0}</div>",CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_DeleteConfirmTitle","确认吗？")));
				strOut.Append("<table class='LightLightboxConfirm'><tr>");
				strOut.Append(String.Format("<td class='LightLightboxConfirm'><a class='LightLightboxConfirm' href='javascript:MaterialDeleteConfirm_{0}();'>{1}</a></td>",FunctionNameSuffix,CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_DeleteConfirmYes","是")));
				strOut.Append(String.Format("<td class='LightLightboxConfirm'><a class='LightLightboxConfirm' href='javascript:ObjectFadeout(\"divMaterialDeleteConfirm_{0}_{1}\",0,\"block\");'>{2}</a></td>",FileNameWithoutExt,FileNameOnlyExt,CommonHelper.GetResourceString("KnowledgeUI_CommunityUI_CS_RenderMaterial_DeleteConfirmNo","否")));
				strOut.Append("</tr></table>");
				strOut.Append("</div>");

				strReturnValue						= strOut.ToString();
			}
			catch(Exception ex)
			{
				throw ex;
			}

			return strReturnValue;
		}

		/// <summary>
		/// Keeps letters, digits and '_' and turns any other character into '_' plus four hex
		/// digits, so a space becomes "_0020".
		/// </summary>
		private static string ToScriptIdentifier(string pValue)
		{
			StringBuilder sb = new StringBuilder();
			foreach (char c in pValue)
			{
				if (char.IsLetterOrDigit(c) || c=='_') sb.Append(c);
				else sb.Append("_" + ((int)c).ToString("X4"));
			}
			return sb.ToString();
		}
	}
}
