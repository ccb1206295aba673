%% Stand-in for RabbitMQ's delayed-message exchange plugin, which Debian's
%% rabbitmq-server does not ship and no registry serves. It registers the
%% exchange type x-delayed-message and routes each message at once by its
%% routing key, as a direct exchange does: no delay is kept.
%% Built and enabled by stubs/rabbitmq/start.sh.
-module(rabbit_exchange_type_delayed_stub).
-behaviour(rabbit_exchange_type).

-rabbit_boot_step({?MODULE,
                   [{description, "exchange type x-delayed-message (stand-in)"},
                    {mfa, {rabbit_registry, register,
                           [exchange, <<"x-delayed-message">>, ?MODULE]}},
                    {requires, rabbit_registry},
                    {enables, kernel_ready}]}).

-export([description/0, serialise_events/0, route/2, validate/1,
         validate_binding/2, create/2, delete/3, policy_changed/2,
         add_binding/3, remove_bindings/3, assert_args_equivalence/2,
         info/1, info/2]).

description() ->
    [{description, <<"x-delayed-message stand-in: routes at once, as direct">>}].

serialise_events() -> false.

route(Exchange, Delivery) ->
    rabbit_exchange_type_direct:route(Exchange, Delivery).

validate(_Exchange) -> ok.
validate_binding(_Exchange, _Binding) -> ok.
create(_Tx, _Exchange) -> ok.
delete(_Tx, _Exchange, _Bindings) -> ok.
policy_changed(_Exchange1, _Exchange2) -> ok.
add_binding(_Tx, _Exchange, _Binding) -> ok.
remove_bindings(_Tx, _Exchange, _Bindings) -> ok.

assert_args_equivalence(Exchange, Args) ->
    rabbit_exchange:assert_args_equivalence(Exchange, Args).

info(_Exchange) -> [].
info(_Exchange, _Items) -> [].
