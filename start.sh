#!/bin/bash
# 构建并启动网站（:8080）和论坛替身（:80，输出在 forum.log），停止时一并停止
set -e
cd "$(dirname "$0")"
dotnet build src/TestApi.csproj
dotnet build stubs/forum/ForumStandIn.csproj
RUN=$(mktemp -d)
trap 'kill $(jobs -p) 2>/dev/null; wait; rm -rf "$RUN"' EXIT
trap 'exit 0' INT TERM
fastcgi-mono-server4 /applications=/:$PWD/src /socket=tcp:127.0.0.1:9080 &
fastcgi-mono-server4 /applications=/:$PWD/stubs/forum /socket=tcp:127.0.0.1:9081 > forum.log 2>&1 &
site()
{
    echo "server { listen localhost:$1; root $PWD/$2; location / { include /etc/nginx/fastcgi_params; fastcgi_param PATH_INFO \"\";
        fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name; fastcgi_pass 127.0.0.1:$3; } }"
}
echo "daemon off; pid $RUN/pid; error_log stderr; events { }
http { access_log off; client_body_temp_path $RUN; fastcgi_temp_path $RUN; $(site 8080 src 9080) $(site 80 stubs/forum 9081) }" > "$RUN/nginx.conf"
nginx -p "$RUN" -c "$RUN/nginx.conf" &
wait
