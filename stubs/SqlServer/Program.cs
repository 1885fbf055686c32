// Stand-in for SQL Server, which can't be had here: a small server that speaks the part of the TDS
// protocol that Mono's SqlClient uses, on 127.0.0.1, and keeps its databases, logins and tables in
// memory while it runs. It recognises the statement forms that the database tools and their
// scripts send, and answers any other with an SQL error. It is not a database server.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    internal static class Program
    {
        /// <summary>
        /// SqlServerStandIn PORT USER PASSWORD: listens on 127.0.0.1:PORT with USER as its first
        /// sysadmin login, until the process ends.
        /// </summary>
        private static int Main(string[] args)
        {
            int port;
            if (args.Length != 3 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("Usage: SqlServerStandIn PORT USER PASSWORD");
                return 1;
            }

            Server server = new Server(args[1], args[2]);
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + ((IPEndPoint)listener.LocalEndpoint).Port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Thread thread = new Thread(() => new TdsSession(server, client).Run()) { IsBackground = true };
                thread.Start();
            }
        }
    }
}
