// Checks of the resource forms before they post (add, modify, approve).
function ResourceFieldValue(id) { var o = document.getElementById(id); return o ? o.value.replace(/^\s+|\s+$/g, "") : null; }
function FolderInputValidate() {
	var name = ResourceFieldValue("textName");
	if (name == null || /^[^\/:*?"<>|]+$/.test(name)) return true;
	alert("Not Valid Folder Name"); return false;
}
function FileInputValidate() {
	var name = ResourceFieldValue("textName");
	if (name == null || /^[^\/:*?"<>|]+\.[^\/:*?"<>|]+$/.test(name)) return true;
	alert("Not Valid File Name"); return false;
}
function ResourceInputValidate() {
	if (document.getElementById("textName")) return FolderInputValidate();
	if (ResourceFieldValue("fileResource") == "") { alert("No File Chosen"); return false; }
	return true;
}
function NotifyEmailInputValidate() {
	var notify = document.getElementById("checkNotify");
	if (!notify || !notify.checked || /^([\w\-\.]+@([a-zA-Z0-9\-]+\.)+[a-zA-Z]{2,4};?)+$/.test(ResourceFieldValue("textNotifyEmail"))) return true;
	alert("Not Valid Email Address"); return false;
}
