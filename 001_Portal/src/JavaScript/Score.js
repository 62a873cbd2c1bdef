// The five score marks of a resource's approval: SetScore(n) lights marks 1..n and keeps n in textScore.
function SetScore(n) {
	for (var i = 1; i <= 5; i++) { var o = document.getElementById("divScore" + i); if (o) o.className = i <= n ? "Score ScoreActive" : "Score"; }
	var t = document.getElementById("textScore"); if (t) t.value = n;
}
