// Stand-in for the parts catalogue web service, which can't be had here: answers the program's
// requests by their path, from catalog.json beside it. Start: mono CatalogService.exe PORT,
// then run the program with http_proxy=http://127.0.0.1:PORT.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace CatalogService
{
    public class CatalogServer
    {
        readonly HttpListener listener = new HttpListener();
        readonly XElement data;

        CatalogServer(int port)
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "catalog.json");
            data = ReadJson(File.OpenRead(file));
            // Any host: the requests come through http_proxy, still naming the service's host.
            listener.Prefixes.Add("http://*:" + port + "/");
        }

        public static void Start(int port)
        {
            CatalogServer server = new CatalogServer(port);
            server.listener.Start();
            new Thread(server.Serve) { IsBackground = true }.Start();
        }

        static void Main(string[] args)
        {
            Start(int.Parse(args[0]));
            Console.WriteLine("catalogue service on port " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        static XElement ReadJson(Stream stream)
        {
            using (XmlDictionaryReader reader = JsonReaderWriterFactory.CreateJsonReader(stream, XmlDictionaryReaderQuotas.Max))
            {
                return XElement.Load(reader);
            }
        }

        static XElement JsonObject(string name, params object[] members)
        {
            return new XElement(name, new XAttribute("type", "object"), members);
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context.Request, context.Response);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath;
            XElement answer = null;
            if (request.HttpMethod == "POST")
            {
                XElement posted = ReadJson(request.InputStream);
                Func<XElement, string, bool> same = (e, name) => (string)e.Element(name) == (string)posted.Element(name);
                if (path.EndsWith("/product_list/"))
                {
                    XElement user = data.Element("userContexts").Elements().FirstOrDefault(e => same(e, "baseCode"));
                    answer = user == null ? null : JsonObject("root", user.Element("userContext"));
                }
                else if (path.EndsWith("/catalog_text/"))
                {
                    XElement fig = data.Element("figures").Elements().FirstOrDefault(e => same(e, "catalogNo") && same(e, "figNo") && same(e, "figBranchNo"));
                    answer = JsonObject("root", fig == null ? null : fig.Element("partsDataCollection"));
                }
                else if (path.EndsWith("/parts_cost/"))
                {
                    // One row per posted partNo, in the posted order; an unknown part gets partCostId "1".
                    answer = JsonObject("root", new XElement("partCostDataCollection", new XAttribute("type", "array"),
                        posted.Element("partCostDataCollection").Elements().Select(item =>
                            data.Element("partCosts").Elements().FirstOrDefault(e => (string)e.Element("partNo") == (string)item.Element("partNo"))
                            ?? JsonObject("item", item.Element("partNo"), new XElement("partCostId", "1"),
                                new XElement("stockExists", new XAttribute("type", "boolean"), "false")))));
                }
                if (answer == null)
                {
                    response.StatusCode = 404;
                    return;
                }
                response.ContentType = "application/json";
                using (XmlDictionaryWriter writer = JsonReaderWriterFactory.CreateJsonWriter(response.OutputStream))
                {
                    answer.WriteTo(writer);
                }
            }
            else if (path.EndsWith(".png") || path.EndsWith(".jpg"))
            {
                // An illustration or model picture: drawn on the spot, showing the file's name.
                using (Bitmap image = new Bitmap(300, 400))
                using (Graphics g = Graphics.FromImage(image))
                using (MemoryStream png = new MemoryStream())
                {
                    g.Clear(Color.White);
                    g.DrawRectangle(Pens.Gray, 0, 0, 299, 399);
                    g.DrawString(Path.GetFileName(path), SystemFonts.DefaultFont, Brushes.Black, 10, 190);
                    image.Save(png, ImageFormat.Png);
                    response.ContentType = "image/png";
                    response.OutputStream.Write(png.ToArray(), 0, (int)png.Length);
                }
            }
            else
            {
                response.StatusCode = 404;
            }
        }
    }
}
