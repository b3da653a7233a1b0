// A stand-in for SQL Server used by the tests: speaks a subset of TDS and forwards stored-procedure calls to MariaDB.
// Entry point: listens on 127.0.0.1:<port> and runs one TdsSession per accepted connection.
using System.Net;
using System.Net.Sockets;
using MySqlConnector;

namespace SqlServerStandIn;

public static class Program
{
    public static async Task<int> Main(string[] args)
    {
        if (args.Length != 2 || !int.TryParse(args[0], out int port))
        {
            Console.Error.WriteLine("usage: SqlServerStandIn <port> \"<MySqlConnector connection string>\"");
            return 2;
        }

        // Options the stand-in needs from MySqlConnector, whatever the caller passed:
        //  - tinyint(1) stays a number (SQL Server code reads flags as ints),
        //  - zero dates do not throw,
        //  - @names in batch / sp_executesql text that are not parameters are MariaDB user variables.
        var builder = new MySqlConnectionStringBuilder(args[1])
        {
            TreatTinyAsBoolean = false,
            ConvertZeroDateTime = true,
            AllowUserVariables = true,
        };

        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"listening on 127.0.0.1:{port}");
        Console.Out.Flush();

        int nextSpid = 51;
        while (true)
        {
            TcpClient client = await listener.AcceptTcpClientAsync();
            int spid = Interlocked.Increment(ref nextSpid);
            _ = Task.Run(async () =>
            {
                try
                {
                    using (client)
                        await new TdsSession(client.GetStream(), builder.ConnectionString, spid).RunAsync();
                }
                catch (Exception e) when (e is IOException or SocketException or EndOfStreamException)
                {
                    // client went away
                }
                catch (Exception e)
                {
                    Console.WriteLine($"[{spid}] session failed: {e}");
                }
            });
        }
    }
}
