// A plain stand-in for the TinyMCE 3 popup API that the pickers call (tiny_mce.js in this folder is the
// editor's): tinyMCEPopup.getWindowArg, tinyMCEPopup.close and tinyMCEPopup.onInit.add. The picker runs in
// the window that the editor's windowManager.open opened, so the arguments and the editor are the opener's.
var tinyMCEPopup = {
	windowManager: function () {
		return top.opener.tinyMCE.activeEditor.windowManager;
	},

	getWindowArg: function (name) {
		return tinyMCEPopup.windowManager().params[name];
	},

	// Lets the opener know (the editor puts in what the picker set) and closes the window.
	close: function () {
		tinyMCEPopup.windowManager().close();
		top.close();
	},

	onInit: {
		add: function (func, scope) {
			if (document.readyState == "complete") func.call(scope);
			else window.addEventListener("load", function () { func.call(scope); });
		}
	}
};
