// Functions that every page frame calls.
function CultureSetCookie(pCulture)
{
	document.cookie = "Culture=" + encodeURIComponent(pCulture) + "; path=/";
}

function OpenPrintFriendly()
{
	var u = window.location.href.replace(/#.*$/, "").replace(/[?&]PrintFriendly=[^&]*/i, "");
	window.open(u + (u.indexOf("?") < 0 ? "?" : "&") + "PrintFriendly=true", "_blank");
}

function ToggleMaxMin(pToggle, pId)
{
	var e = document.getElementById(pId);
	e.style.display = e.style.display == "none" ? "" : "none";
}
