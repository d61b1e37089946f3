#!/bin/bash
# Starts and stops the site and what it needs, all on 127.0.0.1: the SQL Server stand-in
# (stubs/SqlServer), fastcgi-mono-server4 serving src/, and nginx in front of it.
#   ./site.sh start [--fresh]   build, then start; --fresh empties the database folder first
#   ./site.sh stop              stop what start started, by its process ids
# The chatbot's stand-ins start too: the ERP engine (stubs/ErpEngine, TCP 8010) and the ERP server
# (stubs/ErpServer, on the port of the FocusServer setting; it writes what is posted to it to
# $RUN_DIR/erpserver-posts.txt).
# Settings (environment): HTTP_PORT (default 8080), FASTCGI_PORT (9000), RUN_DIR (./run).
# The SQL Server port is the one the connection strings in src/Web.config name.
set -e
ROOT=$(cd "$(dirname "$0")" && pwd)
HTTP_PORT=${HTTP_PORT:-8080}
FASTCGI_PORT=${FASTCGI_PORT:-9000}
RUN_DIR=${RUN_DIR:-$ROOT/run}
SQL_PORT=$(sed -n 's/.*name="DefaultConnection" connectionString="Data Source=127\.0\.0\.1,\([0-9]*\);.*/\1/p' "$ROOT/src/Web.config")
export MONO_IOMAP=all

stop() {
    for name in nginx fastcgi sqlserver erpengine erpserver; do
        if [ -f "$RUN_DIR/$name.pid" ]; then
            kill "$(cat "$RUN_DIR/$name.pid")" 2>/dev/null || true
            rm -f "$RUN_DIR/$name.pid"
        fi
    done
}

wait_port() {
    i=0
    until (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; do
        i=$((i + 1))
        [ $i -lt 120 ] || { echo "$2 did not start; see $RUN_DIR/$2.log" >&2; exit 1; }
        sleep 0.5
    done
}

start() {
    stop
    [ "$1" = "--fresh" ] && rm -rf "$RUN_DIR/data"
    mkdir -p "$RUN_DIR/data" "$RUN_DIR/nginx"
    dotnet build -nologo -v q "$ROOT/stubs/SqlServer/SqlServer.csproj" -o "$RUN_DIR/sqlserver-bin" >"$RUN_DIR/build.log"
    dotnet build -nologo -v q "$ROOT/src/HrmsApi.csproj" >>"$RUN_DIR/build.log"

    dotnet "$RUN_DIR/sqlserver-bin/SqlServer.dll" --port "$SQL_PORT" --data "$RUN_DIR/data" \
        --schema "$ROOT/src/App_Data/Schema.sql" >"$RUN_DIR/sqlserver.log" 2>&1 &
    echo $! >"$RUN_DIR/sqlserver.pid"
    wait_port "$SQL_PORT" sqlserver

    dotnet build -nologo -v q "$ROOT/stubs/ErpEngine/ErpEngine.csproj" -o "$RUN_DIR/erpengine-bin" >>"$RUN_DIR/build.log"
    dotnet build -nologo -v q "$ROOT/stubs/ErpServer/ErpServer.csproj" -o "$RUN_DIR/erpserver-bin" >>"$RUN_DIR/build.log"
    dotnet "$RUN_DIR/erpengine-bin/ErpEngine.dll" --port 8010 >"$RUN_DIR/erpengine.log" 2>&1 &
    echo $! >"$RUN_DIR/erpengine.pid"
    wait_port 8010 erpengine
    ERP_PORT=$(sed -n 's/.*key="FocusServer" value="http:\/\/127\.0\.0\.1:\([0-9]*\)".*/\1/p' "$ROOT/src/Web.config")
    dotnet "$RUN_DIR/erpserver-bin/ErpServer.dll" --port "$ERP_PORT" --out "$RUN_DIR/erpserver-posts.txt" >"$RUN_DIR/erpserver.log" 2>&1 &
    echo $! >"$RUN_DIR/erpserver.pid"
    wait_port "$ERP_PORT" erpserver

    fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:"$FASTCGI_PORT" \
        /printlog=true /loglevels=Standard >"$RUN_DIR/fastcgi.log" 2>&1 &
    echo $! >"$RUN_DIR/fastcgi.pid"
    wait_port "$FASTCGI_PORT" fastcgi

    sed -e "s|@RUN_DIR@|$RUN_DIR|g" -e "s|@ROOT@|$ROOT/src|g" -e "s|@HTTP_PORT@|$HTTP_PORT|g" \
        -e "s|@FASTCGI_PORT@|$FASTCGI_PORT|g" "$ROOT/nginx.conf" >"$RUN_DIR/nginx.conf"
    nginx -c "$RUN_DIR/nginx.conf" -e "$RUN_DIR/nginx/error.log" >"$RUN_DIR/nginx.log" 2>&1 &
    echo $! >"$RUN_DIR/nginx.pid"
    wait_port "$HTTP_PORT" nginx
    echo "site: http://127.0.0.1:$HTTP_PORT/"
}

case "$1" in
    start) start "$2" ;;
    stop) stop ;;
    *) echo "usage: $0 start [--fresh] | stop" >&2; exit 2 ;;
esac
