namespace PortalComponent
{
	#region "PageModeEnum"
	/// <summary>
	/// PageModeEnum
	/// </summary>
	public enum PageModeEnum
	{
		/// <summary>
		/// 登入
		/// </summary>
		Login,
		/// <summary>
		/// 登出
		/// </summary>
		Logout,
		/// <summary>
		/// 逾時
		/// </summary>
		TimeOut,
		/// <summary>
		/// 角色不搭配
		/// </summary>
		UserRoleUnmatch,	
		/// <summary>
		/// 登入時歡迎選單
		/// </summary>
		LoginWelcomeMenu,
		/// <summary>
		/// 介面模式
		/// </summary>
		UI,	
		/// <summary>
		/// 儲存模式
		/// </summary>
		Save,
		/// <summary>
		/// 複寫模式
		/// </summary>
		OverWrite,
		/// <summary>
		/// 刪除模式
		/// </summary>
		Delete,
		/// <summary>
		/// 批次刪除模式
		/// </summary>
		BatchDelete,
		/// <summary>
		/// 確認模式
		/// </summary>
		Confirm,
		/// <summary>
		/// 移動模式
		/// </summary>
		Move,		
		/// <summary>
		/// 備份模式
		/// </summary>
		Backup,
		/// <summary>
		/// 還原模式
		/// </summary>
		Restore,
		/// <summary>
		/// 寄發資料(訂閱資料、密碼資料等等)
		/// </summary>
		Send,
		/// <summary>
		/// 產生(指令)
		/// </summary>
		Generate,
		/// <summary>
		/// Resource同步至Database
		/// </summary>
		ResourceSyncDatabase,
		/// <summary>
		/// Database同步至Resource
		/// </summary>
		DatabaseSyncResource,
		/// <summary>
		/// 備份模板
		/// </summary>
		ThemeUpload,
		/// <summary>
		/// 還原模板確認
		/// </summary>
		ThemeImportConfirm,	
		/// <summary>
		/// 還原模板
		/// </summary>
		ThemeImport,
		/// <summary>
		/// 匯出模板確認
		/// </summary>
		ThemeExportConfirm,	
		/// <summary>
		/// 匯出模板
		/// </summary>
		ThemeExport,
		/// <summary>
		/// 刪除模板確認
		/// </summary>
		ThemeDeleteConfirm,	
		/// <summary>
		/// 刪除模板
		/// </summary>
		ThemeDelete,
		/// <summary>
		/// 刪除模板Zip套件確認
		/// </summary>
		ThemeZipDeleteConfirm,	
		/// <summary>
		/// 刪除模板Zip套件
		/// </summary>
		ThemeZipDelete,		
		/// <summary>
		/// 備份模板Zip套件
		/// </summary>
		ThemeZip,
		/// <summary>
		/// 圓角UI
		/// </summary>
		RoundCorner,
		/// <summary>
		/// 新增
		/// </summary>
		Input,
		/// <summary>
		/// 修改
		/// </summary>
		Modify,
		/// <summary>
		/// 另存新檔
		/// </summary>
		SaveAs,
		/// <summary>
		/// 查詢
		/// </summary>
		Query,
		/// <summary>
		/// 工作清單
		/// </summary>
		TaskList,
		/// <summary>
		/// 分頁
		/// </summary>
		Paging,
		/// <summary>
		/// 排序
		/// </summary>
		OrderBy,
		/// <summary>
		/// 忘記密碼UI
		/// </summary>
		ForgetPasswordUI,
		/// <summary>
		/// 更改密碼UI
		/// </summary>
		ChangePasswordUI,
		/// <summary>
		/// 忘記密碼
		/// </summary>
		ForgetPassword,
		/// <summary>
		/// 更改密碼
		/// </summary>
		ChangePassword,
		AddCommunity,
		AddUserInterFace,
		AdminListUI,
		Administer_Confirm,
		Administer_Delete,
		Administer_Save,
		AdvancedSearch,
		AdvancedSearchUI,
		ArticleFAQItemQueryAdvanced,
		Bottom,
		BusinessLogicBackup,
		BusinessLogicConfirm,
		BusinessLogicDelete,
		BusinessLogicGenerate,
		BusinessLogicLogout,
		BusinessLogicModify,
		BusinessLogicQuery,
		BusinessLogicReset,
		BusinessLogicSave,
		BusinessLogicSendMail,
		CrossBrowserDialog,
		DataConfirm,
		DataDelete,
		DataModify,
		DataMove,
		DataSave,
		DefaultBrowserUI,
		DeleteConfirm,
		DeleteItem,
		DeletePage,
		DeleteResourceItemsApprove,
		DesignAssistant_Generate,
		Dilalogue,
		DiscussionItemQueryAdvanced,
		EditPageMode,
		EmailPasswordSave,
		File,
		FileItemQueryAdvanced,
		GenerateResourceReference,
		GoQueryResourceApprove,
		InnerUse_Editor_PreView,
		InnerUse_ModuleShow,
		LimitedPage,
		ListView,
		LoadControl,
		LoginAuthentication,
		LoginSave,
		LoginUI,
		MailingListMessageQueryAdvanced,
		Management,
		Modal,
		ModifyCommunity,
		ModifyDataPost,
		ModifyMultiMedia,
		ModifyOnlineDoc,
		ModifyResourceItemApprove,
		ModifyUserInterFace,
		MoveKnowledge,
		MoveResourceItemsApprove,
		New,
		None,
		Normal,
		Open,
		PageBanIpSubmit,
		PageDeleteConfirm,
		PageDeleteSubmit,
		PageList,
		PageModifyCommentsSubmit,
		PageNotBanip,
		PageSaveSubmit,
		PageUploadSubmit,
		PickupResource,
		QueryKnowledgeApprove,
		QueryNoToggle,
		QueryPickup,
		QueryPickupNoToggle,
		Read,
		RecordDelete,
		RecordDeleteConfirm,
		Run,
		SendMail,
		ThemeManager,
		ThemeSave,
		Top,
		Unknown,
		UserInterFace,
		UserInterface,
		UserPasswordSave,
		UsersLogout,
		View
	}
	#endregion
}
