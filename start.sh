#!/usr/bin/env bash
# Builds the site and starts, in the background: MariaDB (loading db/ when its databases are
# missing), the SQL Server stand-in on 127.0.0.1:14330, Mono's FastCGI server on 127.0.0.1:9000
# and nginx on 127.0.0.1:8080. What it started is written to run/started, for test.sh to stop.
set -e
cd "$(dirname "$0")"
top=$(pwd)
mkdir -p run
: > run/started

dotnet build src/DailyTimeTable.csproj -nologo -v q
dotnet build stubs/SqlServer -nologo -v q -o run/sqlserver

if ! mariadb-admin ping > /dev/null 2>&1; then
    service mariadb start > /dev/null
    echo mariadb >> run/started
fi
if ! mariadb -e "USE WelbeNia" 2> /dev/null; then
    cat db/*.sql | mariadb
fi

nohup dotnet run/sqlserver/SqlServer.dll 14330 > run/sqlserver.log 2>&1 &
echo "pid $!" >> run/started
nohup fastcgi-mono-server4 /applications=/:"$top/src" /socket=tcp:127.0.0.1:9000 > run/fastcgi.log 2>&1 &
echo "pid $!" >> run/started

cat > run/nginx.conf <<CONF
daemon on;
pid $top/run/nginx.pid;
error_log $top/run/nginx-error.log;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:8080;
        root $top/src;
        location / {
            fastcgi_pass 127.0.0.1:9000;
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
        }
    }
}
CONF
nginx -c "$top/run/nginx.conf"
echo nginx >> run/started

# The first request compiles the pages.
for i in $(seq 1 60); do
    if curl -s -o /dev/null -f http://127.0.0.1:8080/DailyTimeTable.aspx; then
        break
    fi
    sleep 2
done
curl -s -o /dev/null -f http://127.0.0.1:8080/DailyTimeTablePdf.aspx || true
echo "The timetable page:   http://127.0.0.1:8080/DailyTimeTable.aspx"
echo "The earlier page:     http://127.0.0.1:8080/DailyTimeTablePdf.aspx"
