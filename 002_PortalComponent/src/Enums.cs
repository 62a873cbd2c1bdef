namespace PortalComponent {
    /// <summary>
    /// 资源类型
    /// </summary>
    public enum ReferenceCategoryEnum {
        /// <summary>
        /// Members carry no explicit values, so each one's number is its position: Knowledge is 0,
        /// Resource 1, Community 2. Inserting or reordering a member shifts every number after it,
        /// so any value already stored or passed as a number would then read as a different
        /// category. New members belong at the end. Since none is given the value 0, a
        /// default-initialised field of this type reads as Knowledge rather than as an empty or
        /// unset state. A cast from an integer outside 0 to 2 still compiles and runs without
        /// complaint, so such a value needs Enum.IsDefined before it is trusted. The same
        /// positional rule holds for every other enum here, including the resource kinds and topic
        /// states, none of which sets explicit numbers either.
        /// </summary>
        Knowledge,
        Resource,
        Community
    }


    /// <summary>
    /// 资源目录
    /// </summary>
    public enum ResourceDirectoryEnum {
        /// <summary>
        /// 大分类
        /// </summary>
        Category,
        /// <summary>
        /// 小分类
        /// </summary>
        SubCategory,
        /// <summary>
        /// 资源
        /// </summary>
        Resource,
        /// <summary>
        /// 文件夹
        /// </summary>
        Folder,
        /// <summary>
        /// 文件
        /// </summary>
        File
    }

    /// <summary>
	/// 类型资源搜索分类
    /// </summary>
    public enum ResourceSearchTypeEnum {
        /// <summary>
        /// 文件名
        /// </summary>
        FileName,
        /// <summary>
        /// 标签
        /// </summary>
        Tag
    }


    /// <summary>
    /// 资源目录树模式
    /// </summary>
    public enum ResourceTreeRadioOptionEnum {
        /// <summary>
        /// 文件夹
        /// </summary>
        Folder,
        /// <summary>
        /// 文件
        /// </summary>
        File,
        /// <summary>
        /// 两者
        /// </summary>
        Both,
        /// <summary>
        /// 无
        /// </summary>
        None
    }

    /// <summary>
    /// 资源种类
    /// </summary>
    public enum ResourceTypeEnum {
        /// <summary>
        /// 图片（散图）
        /// </summary>
        Picture,
        /// <summary>
        /// Flash动画
        /// </summary>
        Flash,
        /// <summary>
        /// 网络视频
        /// </summary>
        WebVideo,
        /// <summary>
        /// 网络音频 
        /// </summary>
        WebAudio,
        /// <summary>
        /// Windows Media
        /// </summary>
        WindowsMedia,
        /// <summary>
        /// Real Media
        /// </summary>
        RealMedia,
        /// <summary>
        /// QuickTme动画
        /// </summary>
        QuickTime,
        /// <summary>
        /// 可下载文件
        /// </summary>
        Downloadable,
        /// <summary>
        /// Zip包
        /// </summary>
        Zip
    }

    /// <summary>
    /// 二级菜单位置
    /// </summary>
    public enum SubMenuLocationEnum {
        /// <summary>
        /// 侧栏菜单
        /// </summary>
        SideBar,
        /// <summary>
        /// 栏目主菜单
        /// </summary>
        MainMenu,
        /// <summary>
        /// 系统菜单
        /// </summary>
        SystemMenu
    }

    /// <summary>
    /// 系统单元类菜单名称
    /// </summary>
    public enum SystemPageMenuNameEnum {
        /// <summary>
        /// 栏目搜索
        /// </summary>
        System_Search,
        /// <summary>
        /// 网站地图
        /// </summary>
        System_SiteMap,
        /// <summary>
        /// 用户注册
        /// </summary>
        System_Register,
        /// <summary>
        /// 系统录入
        /// </summary>
        System_System_Entry,
        /// <summary>
        /// 修改管理菜单
        /// </summary>
        System_Modify_AdminMenu,
        /// <summary>
        /// 添加栏目导航
        /// </summary>
        System_Add_MainMenu,
        /// <summary>
        /// 添加社区
        /// </summary>
        System_Add_Community
    }


    /// <summary>
	/// 话题状态
    /// </summary>
    public enum TopicStatusEnum {
        /// <summary>
		/// 加精
        /// </summary>
        Elite,
        /// <summary>
		/// 屏蔽
        /// </summary>
        Taboo,
        /// <summary>
		/// 置顶
        /// </summary>
        Sticky,
        /// <summary>
		/// 取消
        /// </summary>
        Revoke
    }

    /// <summary>
    /// 文本框样式类（名称用作 CSS 类名）
    /// </summary>
    public enum TextBoxEnum {
        TextBox,
        TinyMce
    }

    /// <summary>
    /// 文件框样式类（名称用作 CSS 类名）
    /// </summary>
    public enum FileEnum {
        File
    }

    /// <summary>
    /// 代码样式类（名称用作 CSS 类名）
    /// </summary>
    public enum CodeEnum {
        Code
    }

    /// <summary>
    /// Cookie 名称
    /// </summary>
    public enum CookieName {
        AuthenticationTicket
    }

    /// <summary>
    /// 选项名称
    /// </summary>
    public enum OptionName {
        CookieExpireInMinute
    }

    /// <summary>
    /// 页面模式的公共查询参数名称
    /// </summary>
    public enum PageModeCommonKey {
        ActivePageMenuName
    }
}
