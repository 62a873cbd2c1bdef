// A plain stand-in for the TinyMCE 3 rich-text editor API that the pages call (the editor itself can't be
// had here): tinyMCE.init, tinyMCE.execCommand("mceAddControl"/"mceRemoveControl", false, id), tinyMCE.get
// and tinyMCE.activeEditor.windowManager.open. Each text area stays as it is; its HTML is what is saved.
// Where the settings name a file_browser_callback, plain buttons under the text area stand for the toolbar's
// link, image and reference buttons: each calls that callback with a field of the stand-in's own, and when
// the picker has set the field and closed (tiny_mce_popup.js), the value goes into the text area at the caret.
var tinyMCE = {
	settings: {},
	editors: {},
	activeEditor: null,

	init: function (settings) {
		tinyMCE.settings = settings;
	},

	get: function (id) {
		return tinyMCE.editors[id] || null;
	},

	execCommand: function (command, ui, id) {
		if (command == "mceAddControl" && !tinyMCE.editors[id] && document.getElementById(id)) {
			tinyMCE.editors[id] = new tinyMCE.Editor(id);
		}
		if (command == "mceRemoveControl" && tinyMCE.editors[id]) {
			tinyMCE.editors[id].remove();
			delete tinyMCE.editors[id];
		}
	}
};

tinyMCE.Editor = function (id) {
	var editor = this, textArea = document.getElementById(id), type = "", start = 0, end = 0;
	var field = document.createElement("input");
	field.type = "hidden";
	field.id = id + "_browser_field";

	this.id = id;
	this.controls = document.createElement("div");
	this.controls.appendChild(field);

	this.windowManager = {
		params: {},
		// Opens the picker's address in a window of the given size; getWindowArg reads the arguments.
		open: function (file, params) {
			editor.windowManager.params = params;
			window.open(file.file, "", "width=" + file.width + ",height=" + file.height + ",resizable=yes,scrollbars=yes");
		},
		// tinyMCEPopup.close calls this: what the picker set in the field goes into the text area.
		close: function () {
			var value = field.value, escaped = value.replace(/&/g, "&amp;").replace(/"/g, "&quot;");
			var selected = textArea.value.substring(start, end), html = value;
			field.value = "";
			if (value == "") return;
			if (type == "file") html = "<a href=\"" + escaped + "\">" + (selected || escaped) + "</a>";
			if (type == "image") html = "<img src=\"" + escaped + "\" alt=\"\" />";
			textArea.value = textArea.value.substring(0, start) + html + textArea.value.substring(end);
		}
	};

	if (tinyMCE.settings.file_browser_callback) {
		var buttons = [["file", "Link"], ["image", "Image"], ["reference", "Reference"]];
		for (var i = 0; i < buttons.length; i++) {
			var button = document.createElement("input");
			button.type = "button";
			button.value = buttons[i][1];
			button.setAttribute("data-type", buttons[i][0]);
			button.onclick = function () {
				type = this.getAttribute("data-type");
				start = textArea.selectionStart;
				end = textArea.selectionEnd;
				tinyMCE.activeEditor = editor;
				window[tinyMCE.settings.file_browser_callback](field.id, field.value, type, window);
			};
			this.controls.appendChild(button);
		}
	}
	textArea.parentNode.insertBefore(this.controls, textArea.nextSibling);
};

tinyMCE.Editor.prototype.remove = function () {
	this.controls.parentNode.removeChild(this.controls);
};
