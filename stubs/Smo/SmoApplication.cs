/*
 * Stand-in for SQL Server Management Objects (assembly Microsoft.SqlServer.Smo), outside software.
 * NuGet's Microsoft.SqlServer.SqlManagementObjects cannot list servers under Mono: its
 * EnumAvailableSqlServers calls SqlDataSourceEnumerator.GetDataSources, which Mono does not
 * implement. Only the call that DS_SQL makes is here: it asks the SQL Server Browser (SSRP
 * CLNT_UCAST_EX on UDP 1434) at the address of the appSetting SqlBrowserAddress (default
 * 127.0.0.1), as the SQL Server stand-in in stubs/SqlServerStandIn answers it.
 */
using System;
using System.Configuration;
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Microsoft.SqlServer.Management.Smo
{
    public class SmoApplication
    {
        /// <summary>
        /// One row per instance that answers: Name (server, or server\instance for a named
        /// instance) and IsLocal. No answer within two seconds gives an empty table.
        /// </summary>
        public static DataTable EnumAvailableSqlServers()
        {
            DataTable servers = new DataTable();
            servers.Columns.Add("Name", typeof(string));
            servers.Columns.Add("IsLocal", typeof(bool));
            using (UdpClient udp = new UdpClient())
            {
                udp.Client.ReceiveTimeout = 2000;
                udp.Send(new byte[] { 0x03 }, 1, ConfigurationManager.AppSettings["SqlBrowserAddress"] ?? "127.0.0.1", 1434);
                IPEndPoint from = null;
                byte[] response;
                try
                {
                    response = udp.Receive(ref from);
                }
                catch (SocketException)
                {
                    return servers;
                }
                foreach (string instance in Encoding.ASCII.GetString(response, 3, response.Length - 3).Split(new string[] { ";;" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // ServerName;name;InstanceName;name;IsClustered;...;Version;...;tcp;port
                    string[] fields = instance.Split(';');
                    IPAddress address;
                    bool isLocal = string.Equals(fields[1], Environment.MachineName, StringComparison.OrdinalIgnoreCase) || (IPAddress.TryParse(fields[1], out address) && IPAddress.IsLoopback(address));
                    servers.Rows.Add(fields[3] == "MSSQLSERVER" ? fields[1] : fields[1] + "\\" + fields[3], isLocal);
                }
            }
            return servers;
        }
    }
}
