#!/bin/bash
# 构建并启动网站和论坛替身，运行测试，再停止
cd "$(dirname "$0")"
./start.sh > start.log 2>&1 &
until curl -sf -o /dev/null http://localhost:8080/_index.aspx && curl -sf -o /dev/null http://localhost/token.aspx
do
    kill -0 $! || { cat start.log; exit 1; }
    sleep 1
done
FORUM_LOG=$PWD/forum.log dotnet test tests
status=$?
kill $!
wait
exit $status
