// Stand-in for the Telbebex online services (Bundle, TransferFiles, DocumentsExchange, Subscriptions and Iris APIs
// and their SignalR hubs), kept in memory, on the addresses that OnlineServices=Development gives the client.
Telbebex.OnlineServices.ServicesHost.Build(args).Run();
