// Ticks or clears the forum check boxes checkForum0..checkForum(n-1) of the topic move form.
function ForumCheckSet(n, v) {
	for (var i = 0; i < n; i++) { var o = document.getElementById("checkForum" + i); if (o) o.checked = v; }
}
function ForumCheckAll(n) { ForumCheckSet(n, true); }
function ForumCheckNone(n) { ForumCheckSet(n, false); }
