/*
 * Drives Form1 from start to finish on a generated folder of road (RdEdg) and building (BldA) GML
 * files. Private fields and handlers are reached by reflection, so the tests can load data, paint,
 * export CSV and images, and zoom or pan without user input. One test checks that the loaded
 * folder is remembered in a file beside the assembly and offered again to a new form. The other
 * checks that zoom keys and a middle-button drag move the view as expected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using MapBuildExporter;
using Xunit;

public class MapBuildExporterTests
{
	/// <summary>
	/// This header opens both generated files, and each file is closed with &lt;/Dataset&gt;.
	/// </summary>
	const string Head = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<Dataset xmlns=\"http://fgd.gsi.go.jp/spec/2008/FGD_GMLSchema\" xmlns:gml=\"http://www.opengis.net/gml/3.2\" gml:id=\"D1\">\n";

	/// <summary>
	/// Builds one road section whose posList is latitude then longitude for each point.
	/// </summary>
	static string Road(int i, string posList)
	{
		return "<RdEdg gml:id=\"K" + i + "\"><loc><gml:Curve gml:id=\"C" + i + "\"><gml:segments><gml:LineStringSegment><gml:posList>"
			+ posList + "</gml:posList></gml:LineStringSegment></gml:segments></gml:Curve></loc><type>通常部</type></RdEdg>\n";
	}

	// A rectangle from south-west corner (lat, lon), dLat by dLon degrees.
	static string Building(int i, double lat, double lon, double dLat, double dLon, string type)
	{
		// Writes six decimals per coordinate, one pair per line. The ring has five points because
		// it ends back at its first corner.
		Func<double, double, string> p = (a, b) => a.ToString("F6") + " " + b.ToString("F6") + "\n";
		return "<BldA gml:id=\"B" + i + "\"><area><gml:Surface gml:id=\"S" + i + "\"><gml:patches><gml:PolygonPatch><gml:exterior><gml:Ring><gml:curveMember><gml:Curve gml:id=\"R" + i + "\"><gml:segments><gml:LineStringSegment><gml:posList>\n"
			+ p(lat, lon) + p(lat, lon + dLon) + p(lat + dLat, lon + dLon) + p(lat + dLat, lon) + p(lat, lon)
			+ "</gml:posList></gml:LineStringSegment></gml:segments></gml:Curve></gml:curveMember></gml:Ring></gml:exterior></gml:PolygonPatch></gml:patches></gml:Surface></area><type>" + type + "</type></BldA>\n";
	}

	/// <summary>
	/// Writes one road file and one building file into root/sample and returns that folder.
	/// </summary>
	static string MakeDataFolder(string root)
	{
		string dir = Path.Combine(root, "sample");
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "FG-GML-533946-RdEdg-20230101-0001.xml"), Head
			+ Road(1, "35.680000 139.760000 35.684000 139.770000") + Road(2, "35.684000 139.760000 35.680000 139.770000") + "</Dataset>\n");
		// The four named types plus one that BuildingType maps to 0.
		string[] types = { "普通建物", "堅ろう建物", "普通無壁舎", "堅ろう無壁舎", "不明" };
		var b = new StringBuilder(Head);
		// The first building is 0.002° of longitude (about 181 m) by 0.0005° of latitude (about 55 m).
		b.Append(Building(0, 35.681, 139.762, 0.0005, 0.002, types[0]));
		// The other buildings are 0.001° squares, each 0.0015° further east.
		for (int i = 1; i < types.Length; i++) b.Append(Building(i, 35.6825, 139.761 + i * 0.0015, 0.001, 0.001, types[i]));
		File.WriteAllText(Path.Combine(dir, "FG-GML-533946-BldA-20230101-0001.xml"), b.Append("</Dataset>\n").ToString());
		return dir;
	}

	static T Get<T>(Form1 f, string name)
	{
		// Reads a private instance field of Form1 by name.
		return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
	}

	static object Call(Form1 f, string name, params object[] args)
	{
		// Picks the private method whose parameter types match the arguments' runtime types.
		return typeof(Form1).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(f, args);
	}

	static void Paint(Form1 f)
	{
		// Refresh redraws the picture box at once, and DoEvents then handles any queued messages.
		Get<PictureBox>(f, "pictureBox1").Refresh();
		Application.DoEvents();
	}

	[Fact]
	public void LoadFolder_RemembersIt_AndExportsAtTwoPixelsPerMetre()
	{
		string root = Path.Combine(Path.GetTempPath(), "mbe" + Guid.NewGuid().ToString("N"));
		string data = MakeDataFolder(root);
		string outDir = Path.Combine(root, "out");
		Directory.CreateDirectory(outDir);
		// The form keeps the last loaded folder in this file beside the assembly; the finally
		// block deletes it.
		string remembered = Path.Combine(Path.GetDirectoryName(typeof(Form1).Assembly.Location), "defaultDataFolderPath.txt");
		try
		{
			using (var form = new Form1())
			{
				form.Show();
				// Roads loaded again after a folder with none are still drawn in place.
				Assert.True((bool)Call(form, "CreateLoad", root));
				Assert.True((bool)Call(form, "mapLoadFromFolder", data));
				Assert.True(form.Flag.map_ready && form.Flag.build_ready);
				Assert.Equal(data, File.ReadAllLines(remembered, Encoding.GetEncoding("Shift_JIS"))[0]);
				Paint(form);
				// The picture size after painting is what the background image must match.
				Point size = form.GetPicturePixels();

				Assert.True(form.SaveDirData2Pix(outDir));
				string dir = Path.Combine(outDir, "初期状態");
				string[] rows = File.ReadAllLines(Path.Combine(dir, "建物＿形態.csv"), Encoding.UTF8);
				// A header row plus one row for each of the five buildings.
				Assert.Equal(6, rows.Length);
				Assert.Equal(new[] { "L", "B", "B", "B", "L" }, rows.Skip(1).Select(r => r.Split(',').Last()));
				// v[0] is 5, the ring's point count, and v[1..10] hold five x,y pairs. At 2 px per
				// metre, 181 m by 55 m gives about 362 by 110 px, and the fields after the pairs
				// are zero.
				int[] v = rows[1].Split(',').Take(51).Select(int.Parse).ToArray();
				Assert.Equal(5, v[0]);
				int[] xs = { v[1], v[3], v[5], v[7] }, ys = { v[2], v[4], v[6], v[8] };
				int width = xs.Max() - xs.Min(), height = ys.Max() - ys.Min();
				Assert.InRange(width, 355, 369);
				Assert.InRange(height, 105, 118);
				Assert.True(v.Skip(11).All(c => c == 0));

				using (var jpg = Image.FromFile(Path.Combine(dir, "背景.jpg")))
					Assert.Equal(new Size(size.X, size.Y), jpg.Size);
				// The status file is read as code page 932; its second row holds the quoted folder
				// names, the extension and three counts.
				Assert.Equal(new[] { "\"out\"", "\"初期状態\"", "\".jpg\"", "3", "3", "2" },
					File.ReadAllLines(Path.Combine(dir, "データ作成状況.csv"), Encoding.GetEncoding(932))[1].Split(','));

				// Both save dialogs write into the folder chosen in them.
				string saved = Path.Combine(root, "saved");
				Directory.CreateDirectory(saved);
				// Setting FileName and calling the FileOk handler directly writes the output with
				// no dialog shown; the file names get a suffix after "a_".
				Get<SaveFileDialog>(form, "saveFileDialog1").FileName = Path.Combine(saved, "a.csv");
				Call(form, "saveFileDialog1_FileOk", form, new CancelEventArgs());
				Assert.Single(Directory.GetFiles(saved, "a_*.csv"));
				Assert.Single(Directory.GetFiles(saved, "a_*.bmp"));
				Get<SaveFileDialog>(form, "saveFileDialog2").FileName = Path.Combine(saved, "b.csv");
				Call(form, "saveFileDialog2_FileOk", form, new CancelEventArgs());
				// The second dialog's CSV has a header and five rows, and the background image is
				// written next to it.
				Assert.Equal(6, File.ReadAllLines(Path.Combine(saved, "b_2.csv")).Length);
				Assert.True(File.Exists(Path.Combine(saved, "背景.jpg")));
			}

			// At the next start the remembered folder loads with one click.
			using (var form = new Form1())
			{
				form.Show();
				Assert.True(Get<Button>(form, "button_easyLoad").Enabled);
				Assert.True(Get<ToolStripMenuItem>(form, "前回開いた地図を使うToolStripMenuItem").Enabled);
				Get<Button>(form, "button_easyLoad").PerformClick();
				Assert.True(Get<Button>(form, "DirData2pixmSaveButton").Enabled);
				Assert.False(Get<Button>(form, "button_easyLoad").Enabled);
			}
		}
		finally
		{
			File.Delete(remembered);
			Directory.Delete(root, true);
		}
	}

	[Fact]
	public void KeysAndMiddleDrag_ZoomAndPanTheView()
	{
		string root = Path.Combine(Path.GetTempPath(), "mbe" + Guid.NewGuid().ToString("N"));
		string data = MakeDataFolder(root);
		try
		{
			using (var form = new Form1())
			{
				form.Show();
				// Loading the data folder directly also enables the building-load menu item.
				Assert.True((bool)Call(form, "CreateLoad", data));
				Assert.True(Get<ToolStripMenuItem>(form, "建物読込基盤地図情報ToolStripMenuItem").Enabled);
				Paint(form);
				Point fitted = form.GetPicturePixels();
				Label label = Get<Label>(form, "label_data_picture_pixcel");
				Assert.Equal(fitted.ToString(), label.Text);

				// Multiply zooms in: the reported width becomes the fitted width divided by 1.25,
				// within 2 px, and the label follows.
				Call(form, "Form1_PreviewKeyDown", form, new PreviewKeyDownEventArgs(Keys.Multiply));
				Paint(form);
				Assert.InRange(form.GetPicturePixels().X, fitted.X / 1.25 - 2, fitted.X / 1.25 + 2);
				Assert.Equal(form.GetPicturePixels().ToString(), label.Text);

				// A middle-button drag keeps the same world point under the cursor.
				PointF[] grabbed = { new PointF(100, 100) }, under = { new PointF(160, 70) };
				// The inverse world matrix maps the screen point to world coordinates before the
				// drag, and again after it for the new cursor position.
				Get<System.Drawing.Drawing2D.Matrix>(form, "invWorldMat").TransformPoints(grabbed);
				Call(form, "pictureBox1_MouseEnter", form, EventArgs.Empty);
				Call(form, "pictureBox1_MouseDown", form, new MouseEventArgs(MouseButtons.Middle, 1, 100, 100, 0));
				Call(form, "pictureBox1_MouseMove", form, new MouseEventArgs(MouseButtons.Middle, 0, 160, 70, 0));
				Paint(form);
				Get<System.Drawing.Drawing2D.Matrix>(form, "invWorldMat").TransformPoints(under);
				Assert.Equal(grabbed[0].X, under[0].X, 0.5);
				Assert.Equal(grabbed[0].Y, under[0].Y, 0.5);

				// Zooming out stops at the fitted view.
				for (int i = 0; i < 3; i++) Call(form, "Form1_PreviewKeyDown", form, new PreviewKeyDownEventArgs(Keys.Divide));
				Paint(form);
				Assert.Equal(fitted, form.GetPicturePixels());
			}
		}
		finally
		{
			Directory.Delete(root, true);
		}
	}
}
