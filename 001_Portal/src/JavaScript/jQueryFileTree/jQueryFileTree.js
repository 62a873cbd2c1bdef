// Tree of folders loaded on demand: each folder's rel is posted as "dir" to the script, whose answer
// (a <ul> of li.directory / li.file entries) is put under it. Folders named in window.TreeNodesOnTheWay
// open by themselves; a click on a file calls back with its rel.
(function ($) {
	$.fn.fileTree = function (o, h) {
		o = $.extend({ root: '/', script: '', expandSpeed: 500, collapseSpeed: 500, multiFolder: true }, o);
		return this.each(function () {
			var tree = $(this);
			function show(c, dir) {
				$(c).addClass('wait');
				$.post(o.script, { dir: dir }, function (data) {
					$(c).removeClass('wait');
					if (/<%p\d+%>/.test(dir)) $(c).parent().html(data); else { $(c).find('ul').remove(); $(c).append(data); }
					tree.find('ul:hidden').first().show(o.expandSpeed);
					bind(tree);
					var way = window.TreeNodesOnTheWay || [];
					tree.find('li.directory.collapsed > a').each(function () { if ($.inArray($(this).attr('rel'), way) >= 0 && !$(this).data('opened')) { $(this).data('opened', 1); $(this).click(); } });
				});
			}
			function bind(t) {
				t.find('li > a').off('click.ft').on('click.ft', function () {
					var li = $(this).parent();
					if (li.hasClass('directory')) {
						if (li.hasClass('collapsed')) {
							if (!o.multiFolder) { li.parent().find('ul').hide(o.collapseSpeed); li.parent().find('li.directory').removeClass('expanded').addClass('collapsed'); }
							li.removeClass('collapsed').addClass('expanded');
							show(li, $(this).attr('rel'));
						} else { li.find('ul').hide(o.collapseSpeed); li.removeClass('expanded').addClass('collapsed'); }
					} else if (li.hasClass('paging')) show(li, $(this).attr('rel'));
					else h($(this).attr('rel'));
					return false;
				});
			}
			show(tree, o.root);
		});
	};
})(jQuery);
