// Cookie and layout helpers that the setup pages call. Values are stored URL-encoded (UTF-8),
// which CommonHelper.Unescape reads back on the server.
function CommonSetCookie(pName, pValue, pDays)
{
	var d = new Date();
	d.setTime(d.getTime() + pDays * 24 * 60 * 60 * 1000);
	document.cookie = pName + "=" + encodeURIComponent(pValue) + "; expires=" + d.toUTCString();
}

function GetCookie(pName)
{
	var aCookies = document.cookie.split(";");
	for (var i = 0; i < aCookies.length; i++)
	{
		var c = aCookies[i].replace(/^\s+/, "");
		if (c.indexOf(pName + "=") == 0) return decodeURIComponent(c.substring(pName.length + 1));
	}
	return "";
}

function FindAbsolutePositionX(pElement)
{
	var x = 0;
	for (; pElement; pElement = pElement.offsetParent) x += pElement.offsetLeft;
	return x;
}

function FindAbsolutePositionY(pElement)
{
	var y = 0;
	for (; pElement; pElement = pElement.offsetParent) y += pElement.offsetTop;
	return y;
}

function LightboxOn()
{
	document.getElementById("lightboxOverlay").style.display = "block";
	document.getElementById("lightbox").style.display = "table";
}
