// Functions that every page frame calls.
function CultureSetCookie(pCulture)
{
	document.cookie = "Culture=" + encodeURIComponent(pCulture) + "; path=/";
}

// A cookie kept pDays days for the whole site, URL-encoded as CommonHelper.Unescape reads it back
// (the setup wizard's pages, which don't load this file, have their own in Setup/setup.js).
function CommonSetCookie(pName, pValue, pDays)
{
	var d = new Date();
	d.setTime(d.getTime() + pDays * 24 * 60 * 60 * 1000);
	document.cookie = pName + "=" + encodeURIComponent(pValue) + "; expires=" + d.toUTCString() + "; path=/";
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

// The active main menu's name, kept in the ActiveMainMenuName cookie.
function ActiveMainMenuNameSetCookie(pName)
{
	document.cookie = "ActiveMainMenuName=" + escape(pName) + "; path=/";
}

// Main menu entry tableMainMenu<name>: hover style while the mouse is on it; the active entry keeps its own.
function MainMenuMouseHoverTraditional(pName, pHover, pActive, pState)
{
	var e = document.getElementById("tableMainMenu" + pName);
	if (e) e.className = pActive ? "MainMenuActiveTraditional" : (pHover ? "MainMenuHoverTraditional" : "MainMenuTraditional");
}

// Shows (ObjectFadein) or hides (ObjectFadeout) the element pId after pDelay milliseconds.
function ObjectFadein(pId, pDelay, pDisplay)
{
	window.setTimeout(function () { var e = document.getElementById(pId); if (e) e.style.display = pDisplay; }, pDelay);
}

function ObjectFadeout(pId, pDelay, pDisplay)
{
	window.setTimeout(function () { var e = document.getElementById(pId); if (e) e.style.display = "none"; }, pDelay);
}

// Round corner grid pName (cells Rcg<name>Td1..9) drawn in the hover classes of pClass, or back in its own with pOff.
function RcgHover(pClass, pName, pOff)
{
	for (var i = 1; i <= 9; i++)
	{
		var e = document.getElementById("Rcg" + pName + "Td" + i);
		if (e) e.className = "Rcg" + pClass + "Td" + i + (pOff ? "" : "Hover") + (i == 5 ? "" : " Rcg");
	}
}

// Opens tab pName of the tab set pIdentity: its content shows, the others hide; the choice is kept in
// hiddenActiveTab<identity> and in the cookie <identity> that the page reads back.
function TabHover(pClass, pName, pIdentity)
{
	var aTabs = document.getElementById("hiddenTabs" + pIdentity).value.split(",");
	for (var i = 0; i < aTabs.length; i++)
	{
		if (aTabs[i] == "") continue;
		RcgHover(pClass, aTabs[i], aTabs[i] != pName);
		document.getElementById("divTabContent" + aTabs[i]).style.display = aTabs[i] == pName ? "block" : "none";
	}
	document.getElementById("hiddenActiveTab" + pIdentity).value = pName;
	document.cookie = pIdentity + "=" + escape(pName);
}

// Banner layers BannerLayer1..pCount: layer pActive shows (its icon BannerLayerIcon<n> lit when pIcon),
// the next one after pPeriod seconds.
var mBannerRotatorTimer = null;
function BannerRotator(pCount, pActive, pPeriod, pIcon)
{
	for (var i = 1; i <= pCount; i++)
	{
		var oLayer = document.getElementById("BannerLayer" + i), oIcon = document.getElementById("BannerLayerIcon" + i);
		if (oLayer) oLayer.style.display = i == pActive ? "block" : "none";
		if (pIcon && oIcon) oIcon.className = i == pActive ? "BannerRotatorHover" : "BannerRotator";
	}
	mBannerRotatorTimer = window.setTimeout(function () { BannerRotator(pCount, pActive % pCount + 1, pPeriod, pIcon); }, pPeriod * 1000);
}

// A click on a banner icon: the rotation starts again from that layer.
function NewBannerRotator(pCount, pActive, pPeriod, pIcon)
{
	window.clearTimeout(mBannerRotatorTimer);
	BannerRotator(pCount, pActive, pPeriod, pIcon);
}
