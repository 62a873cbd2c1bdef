#!/bin/bash
# Starts the portal on 127.0.0.1: the SQL Server stand-in, fastcgi-mono-server4 and nginx.
#   ./start.sh          build if needed, lay the site out in $RUN_DIR/site, start, print the address
#   ./start.sh --fresh  the same from an empty run folder (new site copy and new database)
#   ./start.sh --stop   stop what an earlier start started
set -e
cd "$(dirname "$0")"
. ./settings.env
mkdir -p "$RUN_DIR"
RUN="$(cd "$RUN_DIR" && pwd)"
SITE="$RUN/site"

stop() {
	for p in nginx fastcgi sqlserver; do
		[ -f "$RUN/$p.pid" ] || continue
		pid=$(cat "$RUN/$p.pid"); kill "$pid" 2>/dev/null || true
		for i in $(seq 1 40); do kill -0 "$pid" 2>/dev/null || break; sleep 0.25; done
		rm -f "$RUN/$p.pid"
	done
}
wait_port() {
	for i in $(seq 1 60); do (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0; sleep 0.5; done
	echo "nothing listens on 127.0.0.1:$1 ($2 did not start, see $RUN/log)" >&2; exit 1
}

case "$1" in
	--stop) stop; echo "stopped"; exit 0 ;;
	--fresh) stop; rm -rf "$RUN"; mkdir -p "$RUN" ;;
esac
stop

# Build when a source is newer than its output.
BIN=001_Portal/bin/Debug/net48
if [ ! -f "$BIN/Portal.dll" ] || [ -n "$(find 001_Portal 002_PortalComponent 003_UrlRewrite -name '*.cs*' -newer "$BIN/Portal.dll" -not -path '*/obj/*' | head -1)" ]; then
	dotnet build Portal.sln
fi
SQLDLL=$(ls stubs/SqlServer/bin/Debug/net*/*.runtimeconfig.json 2>/dev/null | head -1)
if [ -z "$SQLDLL" ] || [ -n "$(find stubs/SqlServer -name '*.cs*' -newer "$SQLDLL" -not -path '*/obj/*' | head -1)" ]; then
	dotnet build stubs/SqlServer/SqlServer.csproj
	SQLDLL=$(ls stubs/SqlServer/bin/Debug/net*/*.runtimeconfig.json | head -1)
fi
SQLDLL="${SQLDLL%.runtimeconfig.json}.dll"

# Lay the site out: the web root without code, the built assemblies in bin; web.config and the
# site's own writes stay from an earlier start.
mkdir -p "$SITE/bin" "$RUN/log" "$RUN/data" "$RUN/tmp"
(cd 001_Portal/src && find . -type f ! -name '*.cs' ! -name web.config -exec cp -u --parents -t "$SITE" {} +)
[ -f "$SITE/web.config" ] || cp 001_Portal/src/web.config "$SITE/web.config"
cp "$BIN"/*.dll "$BIN"/*.pdb "$SITE/bin/"
# The stand-ins in stubs/: the editor's scripts at the path the pages load them from, and the online
# document viewer, which nginx serves below and the site's OnlineDocViewer setting is pointed at.
cp -r stubs/tiny_mce "$SITE/"
sed -i -E "s|(\"OnlineDocViewer\" value=\")[^\"]*|\1http://127.0.0.1:$SITE_PORT/OnlineDocViewer/viewer.html|" "$SITE/web.config"

setsid dotnet "$SQLDLL" --port "$SQL_PORT" --data "$RUN/data" --login "$SQL_LOGIN" --password "$SQL_PASSWORD" >"$RUN/log/sqlserver.log" 2>&1 </dev/null &
echo $! >"$RUN/sqlserver.pid"
wait_port "$SQL_PORT" "the SQL Server stand-in"

MONO_IOMAP=all setsid fastcgi-mono-server4 --applications="/:$SITE" --socket="tcp:127.0.0.1:$FASTCGI_PORT" >"$RUN/log/fastcgi.log" 2>&1 </dev/null &
echo $! >"$RUN/fastcgi.pid"
wait_port "$FASTCGI_PORT" "fastcgi-mono-server4"

cat >"$RUN/nginx.conf" <<EOF
$([ "$(id -u)" = 0 ] && echo "user root;")
pid $RUN/nginx.pid;
events {}
http {
	include /etc/nginx/mime.types;
	access_log $RUN/log/nginx_access.log;
	client_body_temp_path $RUN/tmp;
	fastcgi_temp_path $RUN/tmp;
	client_max_body_size 100m;
	server {
		listen 127.0.0.1:$SITE_PORT;
		root $SITE;
		absolute_redirect off;
		index default.aspx;
		# The home page by the address the code expects of it (Request.RawUrl /default.aspx, as IIS hands it).
		location = / { return 302 /default.aspx\$is_args\$args; }
		location / { try_files \$uri/ @mono; }
		location ~* ^/bin/ { return 404; }
		location @mono {
			include /etc/nginx/fastcgi_params;
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_param PATH_INFO "";
			fastcgi_read_timeout 600s;
			fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
		}
		location /OnlineDocViewer/ { alias $PWD/stubs/OnlineDocViewer/; }
	}
}
EOF
nginx -p "$RUN" -e "$RUN/log/nginx_error.log" -c "$RUN/nginx.conf"
wait_port "$SITE_PORT" "nginx"

echo "The site is at http://127.0.0.1$([ "$SITE_PORT" = 80 ] || echo ":$SITE_PORT")/ (database: 127.0.0.1,$SQL_PORT, login $SQL_LOGIN, password $SQL_PASSWORD)"
