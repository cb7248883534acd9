// Stand-in for the game's level server: a static file server on 127.0.0.1 that serves one folder;
// a missing file answers 404 with an HTML page.
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class LevelServer {
	/// <summary> Serves the folder on a free port and gives the address to put before a file name. </summary>
	public static string Start( string folder ) {
		var probe = new TcpListener( IPAddress.Loopback, 0 );
		probe.Start();
		int port = ( ( IPEndPoint )probe.LocalEndpoint ).Port;
		probe.Stop();
		var listener = new HttpListener();
		string url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add( url );
		listener.Start();
		new Thread( () => {
			while( true ) {
				HttpListenerContext context = listener.GetContext();
				string file = Path.Combine( folder, Path.GetFileName( context.Request.Url.AbsolutePath ) );
				byte[] body;
				if( File.Exists( file ) ) {
					body = File.ReadAllBytes( file );
				} else {
					context.Response.StatusCode = 404;
					body = Encoding.UTF8.GetBytes( "<html><body><h1>404 Not Found</h1></body></html>" );
				}
				context.Response.OutputStream.Write( body, 0, body.Length );
				context.Response.Close();
			}
		} ) { IsBackground = true }.Start();
		return url;
	}
}
