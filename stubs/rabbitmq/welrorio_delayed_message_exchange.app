{application, welrorio_delayed_message_exchange,
 [{description, "Stand-in for the x-delayed-message exchange type (no delay kept)"},
  {vsn, "0.1.0"},
  {modules, [rabbit_exchange_type_delayed_stub]},
  {registered, []},
  {applications, [kernel, stdlib, rabbit_common, rabbit]},
  {env, []}]}.
