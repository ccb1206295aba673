#!/usr/bin/env bash
# Installs Debian's rabbitmq-server when it is missing (as root), builds and
# enables the stand-in x-delayed-message plugin beside it, starts the broker and
# waits until it answers. Safe to run again.
# Usage: stubs/rabbitmq/start.sh [vhost ...]   (each vhost is created for guest, default queue type quorum)
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)

if ! command -v rabbitmq-server >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y rabbitmq-server
fi

# 延迟交换机插件替身：用 Debian 的 erlc 编译，放入 Broker 的插件目录
plugin=welrorio_delayed_message_exchange
target=/usr/lib/rabbitmq/plugins/$plugin-0.1.0/ebin
common_ebin=$(ls -d /usr/lib/rabbitmq/lib/rabbitmq_server-*/plugins/rabbit_common-*/ebin | head -n 1)
mkdir -p "$target"
erlc -pa "$common_ebin" -o "$target" "$here/rabbit_exchange_type_delayed_stub.erl"
cp "$here/$plugin.app" "$target/"

if rabbitmqctl -q status >/dev/null 2>&1; then
    rabbitmq-plugins -q enable "$plugin"
else
    rabbitmq-plugins -q enable --offline "$plugin"
    service rabbitmq-server start
fi

for _ in $(seq 60); do
    rabbitmqctl -q await_startup >/dev/null 2>&1 && break
    sleep 1
done
rabbitmqctl -q await_startup

# 消费者从 x-delivery-count 读取重试次数，只有 quorum 队列设置它：虚拟主机默认队列类型为 quorum，
# 之前以其他默认类型创建的虚拟主机（连同其 classic 队列）删除后重建
for vhost in "$@"; do
    type=$(rabbitmqctl -s list_vhosts name default_queue_type | awk -F '\t' -v v="$vhost" '$1 == v { print $2 }')
    if [ "$type" != quorum ]; then
        [ -z "$type" ] || rabbitmqctl -q delete_vhost "$vhost"
        rabbitmqctl -q add_vhost "$vhost" --default-queue-type quorum
    fi
    rabbitmqctl -q set_permissions -p "$vhost" guest ".*" ".*" ".*"
done
