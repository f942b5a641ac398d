#!/usr/bin/env bash
# Builds and serves src/ (Mono's FastCGI host behind nginx); with "test", runs the tests, then stops.
set -eu
cd "$(dirname "$0")"
dotnet build src/PolicyManage.csproj -nologo -v q
conf=$(mktemp -d)
cat > "$conf/nginx.conf" <<NGINX
daemon off; pid $conf/pid; error_log $conf/log;
events {}
http { access_log off; client_body_temp_path $conf; fastcgi_temp_path $conf;
  server { listen 127.0.0.1:8080; root $PWD/src;
    location / { include /etc/nginx/fastcgi_params; fastcgi_param PATH_INFO ""; fastcgi_pass 127.0.0.1:9000;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name; } } }
NGINX
fastcgi-mono-server4 /applications=/:$PWD/src /socket=tcp:127.0.0.1:9000 &
nginx -c "$conf/nginx.conf" &
trap 'kill $(jobs -p)' EXIT
url=http://127.0.0.1:8080/PolicyManage.aspx
for i in $(seq 60); do curl -sfo /dev/null $url && break; sleep 2; done
echo "Serving $url"
if [ "${1:-}" = test ]; then dotnet test tests -nologo; else wait; fi
