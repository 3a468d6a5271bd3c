#!/usr/bin/env bash
# Builds what is not built (the services and the stand-in ODBC driver), writes the files that
# unixODBC reads, and runs the host in the foreground until stopped: nginx on 127.0.0.1 in front
# of fastcgi-mono-server4. The port is ALNENOR_PORT (default 8080).
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
port=${ALNENOR_PORT:-8080}
run=${ALNENOR_RUN:-$root/.run}
app=$root/002_AlnenorWebService/src/AlnenorWebService
mkdir -p "$run/tmp"

dotnet build "$app/AlnenorWebService.csproj" -nologo -v q -clp:ErrorsOnly
driver=$run/libalnenorstandin.so
if [ ! -f "$driver" ] || [ "$root/stubs/odbc/standin.c" -nt "$driver" ]; then
  gcc -O2 -shared -fPIC -o "$driver" "$root/stubs/odbc/standin.c" -lodbcinst
fi

# The stand-in's DSN: the services' default login and one user for trying Basic authentication.
cat > "$run/odbcinst.ini" <<EOF
[AlnenorStandIn]
Driver = $driver
EOF
cat > "$run/odbc.ini" <<EOF
[AlnenorDB]
Driver = AlnenorStandIn
Users = alnenorws:<db-password> probni:Probna:lozinka1
LogFile = $run/standin.log
EOF
export ODBCSYSINI=$run ODBCINI=$run/odbc.ini MONO_IOMAP=all

cat > "$run/nginx.conf" <<EOF
worker_processes 1;
user $(id -un) $(id -gn);
daemon off;
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events { worker_connections 64; }
http {
  access_log $run/nginx-access.log;
  client_body_temp_path $run/tmp/body;
  fastcgi_temp_path $run/tmp/fastcgi;
  proxy_temp_path $run/tmp/proxy;
  server {
    listen 127.0.0.1:$port;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME $app\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass unix:$run/service.sock;
    }
    # The stand-ins for the systems the service calls out to, an application of their own.
    location ~ ^/stubs(/[^/]*) {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME $root/stubs/web\$1;
      fastcgi_param PATH_INFO "";
      fastcgi_pass unix:$run/stubs.sock;
    }
  }
}
EOF

pids=()
trap 'kill "${pids[@]}" 2>/dev/null; wait; rm -f "$run"/*.sock' EXIT INT TERM
rm -f "$run"/*.sock
fastcgi-mono-server4 --applications=/:"$app" --socket=unix:"$run/service.sock" --logfile="$run/fastcgi.log" &
pids+=($!)
fastcgi-mono-server4 --applications=/stubs:"$root/stubs/web" --socket=unix:"$run/stubs.sock" --logfile="$run/fastcgi-stubs.log" &
pids+=($!)
nginx -c "$run/nginx.conf" -p "$run" &
pids+=($!)
echo "Serving http://127.0.0.1:$port/AlnenorWebService.asmx and /AlnenorWebService_Autoricambi.asmx"
wait -n
