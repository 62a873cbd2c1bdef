// Checks the community and forum forms before they post: each name shown must be given.
function CommunityInputValidate() {
	var names = ["textCommunityName", "textForumName"];
	for (var i = 0; i < names.length; i++) {
		var o = document.getElementById(names[i]);
		if (o && o.value.replace(/^\s+|\s+$/g, "") == "") { alert("Name?"); o.focus(); return false; }
	}
	return true;
}
