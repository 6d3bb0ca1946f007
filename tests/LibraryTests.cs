/*
 * Tests the coordinate library: projecting between latitude/longitude and plane zones, converting
 * boxes, packing degrees as D.MMSS, the mesh-code table and MBR box operations. The tests swap
 * Console.Out and Console.Error, and one reloads the shared MeshCodeManager singleton from
 * temporary files, so the assembly attribute turns off parallel runs. That test's finally block
 * reloads the saved table so that the other tests see the full table again.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using jp.telrorel.gcat.scalc;
using jp.telrorel.xmlcat;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LibraryTests
{
	/// <summary>
	/// Runs a console Main with the given arguments and returns what it printed; the previous
	/// writer comes back even if Main throws. Callers strip "\r" so the expected text holds with
	/// either line ending.
	/// </summary>
	static string Run(Action<string[]> main, params string[] args)
	{
		var old = Console.Out;
		var sw = new StringWriter();
		Console.SetOut(sw);
		try { main(args); } finally { Console.SetOut(old); }
		return sw.ToString();
	}

	[Fact]
	public void LatLong2XY_ZoneOriginIsZeroAndValid()
	{
		// Main takes longitude, latitude and zone. Zone 2's origin, 33°N 131°E, projects to X and
		// Y of 0, and the bracketed flag prints False.
		Assert.Equal("Lat:33, Lng:131, kei:2\nX:0,Y:0 [False]\n", Run(LatLong2XY.Main, "131", "33", "2").Replace("\r", ""));
		// The scale factor comes from the easting: 0.9999 on the central meridian far north of the
		// origin, about 1.00013 at 135 km east of it.
		Assert.EndsWith(",Y:0 [False]\n", Run(LatLong2XY.Main, "139.5000", "37.2000", "9").Replace("\r", ""));
		Assert.EndsWith(" [True]\n", Run(LatLong2XY.Main, "141.2000", "36.0000", "9").Replace("\r", ""));
	}

	[Fact]
	public void LatLong2XY_FindsZoneFromMeshTableAndKeepsIt()
	{
		// Zone -1 makes the object pick the zone from the mesh table at its first point. Its
		// results must match those of an object fixed to zone 9, to six decimals.
		var auto = new LatLong2XY(-1);
		// Angles are D.MMSS: 139.4440 is 139°44'40" and 35.4052 is 35°40'52".
		auto.Longitude = 139.4440;
		auto.Latitude = 35.4052;
		var given = new LatLong2XY(9);
		given.Longitude = 139.4440;
		given.Latitude = 35.4052;
		Assert.Equal(given.X, auto.X, 6);
		Assert.Equal(given.Y, auto.Y, 6);
		Assert.Equal(9, auto.Kei);
		// The point lies south and west of zone 9's origin at 36°N 139°50'E, so both the northing
		// X and the easting Y are negative.
		Assert.InRange(auto.X, -35400, -35300);
		Assert.InRange(auto.Y, -8100, -8000);

		// 41°25'N 140°05'E is mesh 6240 (zone 11); read as 41.25 degrees it would be row 61.
		var hakodate = new LatLong2XY(-1);
		hakodate.Longitude = 140.0500;
		hakodate.Latitude = 41.2500;
		Assert.InRange(hakodate.X, -286902, -286901);
		Assert.Equal(11, hakodate.Kei);

		// 10°N 120°E falls in no mesh, so no zone is found. X and Y stay at double.MinValue, Kei
		// is 0 and Invalid is true.
		var outside = new LatLong2XY();
		outside.Longitude = 120;
		outside.Latitude = 10;
		Assert.Equal(double.MinValue, outside.X);
		Assert.Equal(double.MinValue, outside.Y);
		Assert.Equal(0, outside.Kei);
		Assert.True(outside.Invalid);
	}

	[Fact]
	public void XY2LatLong_OriginsAndRoundTrip()
	{
		// With X and Y of 0, Main prints each zone's origin; these two checks pick zones 9 and 19.
		string text = Run(XY2LatLong.Main, "0", "0");
		Assert.Contains("Kei:9,lat:36°00'0(36),lng:139°50'00.0000(139.833333333333)", text);
		Assert.Contains("Kei:19,lat:26°00'0(26),lng:154°00'0(154)", text);

		// Plane to latitude/longitude and back, through D.MMSS angles with minutes and seconds.
		var xy2ll = new XY2LatLong(9);
		// A point 35 km south and 8 km west of zone 9's origin lands near 35°41'04".
		xy2ll.X = -35000;
		xy2ll.Y = -8000;
		Assert.Equal("35°41'4.0645", xy2ll.DMSLatitude);
		var ll2xy = new LatLong2XY(9);
		// XY2LatLong gives decimal degrees, so they are packed with deg2dms before going back in.
		// The round trip must return to within about a millimetre.
		ll2xy.Latitude = DMSconv.deg2dms(xy2ll.Latitude);
		ll2xy.Longitude = DMSconv.deg2dms(xy2ll.Longitude);
		Assert.Equal(-35000, ll2xy.X, 3);
		Assert.Equal(-8000, ll2xy.Y, 3);
	}

	[Fact]
	public void Converter_BoxesBothWays()
	{
		MBR xy = new MBR(0, 0, 10000, 10000);
		// A 10 km square placed at zone 1's origin becomes a box in decimal degrees; 129.5 is that
		// origin's longitude of 129°30'.
		MBR ll = Converter.xy2latlong(xy, 1);
		Assert.Equal(129.5f, ll.SX, 4);
		Assert.Equal(33f, ll.SY, 4);
		// toAngle packs each corner as D.MMSS, so 129.5 becomes 129.3.
		MBR dms = Converter.toAngle(ll);
		Assert.Equal(129.3f, dms.SX, 4);
		// The far corner must come back within 2 m after the trip through single-precision D.MMSS
		// values.
		MBR back = Converter.latlong2xy(dms, 1);
		Assert.InRange(back.EX, 9998f, 10002f);
		Assert.InRange(back.EY, 9998f, 10002f);
		// Zone numbers 0 and 20 give null rather than a box.
		Assert.Null(Converter.xy2latlong(xy, 0));
		Assert.Null(Converter.xy2latlong(xy, 20));

		// Zone found from the mesh table: Tokyo is zone 9.
		MBR tokyo = Converter.latlong2xy(new MBR(139.4440f, 35.4052f, 139.4500f, 35.4100f));
		// Equal compares the boxes corner by corner, as MBR.Equals does.
		Assert.Equal(Converter.latlong2xy(new MBR(139.4440f, 35.4052f, 139.4500f, 35.4100f), 9), tokyo);
		Assert.Contains("<MBR x1=\"129.3\"", Run(Converter.Main));
	}

	[Fact]
	public void DMSconv_PacksDegrees()
	{
		Assert.Equal("129.3\n", Run(DMSconv.Main).Replace("\r", ""));
		// 0.75° is 45', so 139.75 packs to 139.45. The float 35.5f is checked only to four places.
		Assert.Equal(139.45, DMSconv.deg2dms(139.75), 9);
		Assert.Equal(35.3, DMSconv.deg2dms(35.5f), 4);
		// 0.1399° is 8'23.64", not 7'83.64".
		Assert.Equal(35.082364, DMSconv.deg2dms(35.1399), 6);
	}

	[Fact]
	public void MeshCodeManager_TableAndMain()
	{
		// Instance is a singleton, and Ready shows that its table was loaded before first use.
		MeshCodeManager m = MeshCodeManager.Instance;
		Assert.Same(m, MeshCodeManager.Instance);
		Assert.True(m.Ready);
		Assert.Equal("5339,東京,9", m.getMeshInfo(5339).ToString());
		Assert.Null(m.getMeshInfo(1234));
		int n = 0;
		// keys() enumerates the mesh codes; the loaded table holds 171 of them.
		for (IEnumerator e = m.keys(); e.MoveNext(); ) n++;
		Assert.Equal(171, n);
		// getProperKei takes latitude first, both in D.MMSS, and gives 0 outside the table.
		Assert.Equal(9, m.getProperKei(35.4052, 139.4440));
		Assert.Equal(0, m.getProperKei(10, 120));
		Assert.Equal("3653,小笠原諸島,19\n", Run(MeshCodeManager.Main, "3653").Replace("\r", ""));
	}

	[Fact]
	public void MeshCodeManager_LoadsSjisFileSkippingBadLines()
	{
		MeshCodeManager m = MeshCodeManager.Instance;
		Encoding sjis = Encoding.GetEncoding(932);
		string dir = Path.Combine(Path.GetTempPath(), "meshtest" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		string saved = Path.Combine(dir, "saved.info");
		var all = new StringBuilder();
		// Every current row is written out in Shift_JIS (code page 932) so that the finally block
		// can restore the exact table.
		for (IEnumerator e = m.keys(); e.MoveNext(); ) all.AppendLine(m.getMeshInfo((int)e.Current).ToString());
		File.WriteAllText(saved, all.ToString(), sjis);

		// Load problems are reported on Console.Error, so it is captured here.
		var oldErr = Console.Error;
		var err = new StringWriter();
		Console.SetError(err);
		try
		{
			// A file that does not exist leaves the current table in place and only prints a
			// message.
			m.ParameterFilename = Path.Combine(dir, "missing.info");
			m.loadParameter();
			Assert.NotNull(m.getMeshInfo(5339));
			Assert.Contains("missing.info is not found.", err.ToString());

			string file = Path.Combine(dir, "mesh.info");
			// The file holds one good row with extra fields after the zone, a non-numeric code, a
			// row without a zone and a blank line. The load replaces the table, so 5339 is gone.
			// The two bad rows are echoed after "Error: ".
			File.WriteAllText(file, "6339,勝浦,6,55:42-44,33:46-47\nabc,東京,9\n5339,東京\n\n", sjis);
			m.ParameterFilename = file;
			m.loadParameter();
			Assert.Equal("6339,勝浦,6", m.getMeshInfo(6339).ToString());
			Assert.Null(m.getMeshInfo(5339));
			Assert.Contains("Error: abc,東京,9", err.ToString());
			Assert.Contains("Error: 5339,東京", err.ToString());

			// An unknown encoding name is reported by that name.
			m.ParameterFileEncoding = "NOPE";
			m.loadParameter();
			Assert.Contains("NOPE is not supported encoding.", err.ToString());
		}
		finally
		{
			Console.SetError(oldErr);
			// The encoding and file are put back and the snapshot is reloaded; the check after the
			// block confirms Tokyo is zone 9 again.
			m.ParameterFileEncoding = "SJIS";
			m.ParameterFilename = saved;
			m.loadParameter();
			m.ParameterFilename = "mesh.info";
			Directory.Delete(dir, true);
		}
		Assert.Equal(9, m.getProperKei(35.4052, 139.4440));
	}

	[Fact]
	public void MBR_BuildsMergesAndOverlaps()
	{
		// The constructor orders the corners, so (5,2,1,8) becomes x 1..5 and y 2..8, with an area
		// of 4 × 6 = 24.
		MBR a = new MBR(5, 2, 1, 8);
		Assert.Equal("<MBR x1=\"1\" y1=\"2\" x2=\"5\" y2=\"8\">", a.ToString());
		Assert.Equal(a, new MBR("1 2 5 8"));
		Assert.Equal(24f, a.Area);
		Assert.Equal(a, a.Clone());
		Assert.NotSame(a, a.Clone());
		Assert.False(a.Equals(new MBR(1, 2, 5, 9)));
		// Equal boxes share a hash code, so the set keeps only one.
		Assert.Single(new System.Collections.Generic.HashSet<MBR> { a, new MBR("1 2 5 8") });

		// Too few numbers: the tokenizer runs out and the box falls back to empty.
		MBR few = new MBR("1 2");
		// A box built from an empty string has EX at +∞.
		Assert.Equal(new MBR(""), few);
		Assert.True(float.IsPositiveInfinity(few.EX));
		Assert.False(new MBR().Valid);
		// A zero-area box is not Valid, just like the default box.
		Assert.False(new MBR(0, 0, 0, 0).Valid);
		Assert.True(a.Valid);

		MBR box = new MBR(0, 0, 10, 10);
		// [0,10]² meets x 5..15, y -2..4 in x 5..10, y 0..4.
		Assert.Equal(new MBR(5, 0, 10, 4), box.getOverlapMBR(new MBR(5, -2, 15, 4)));
		// Touching at the corner (10,10) counts as containing; a disjoint box gives false and a
		// null overlap.
		Assert.True(box.contains(new MBR(10, 10, 12, 12)));
		Assert.False(box.contains(new MBR(11, 11, 12, 12)));
		Assert.Null(box.getOverlapMBR(new MBR(11, 11, 12, 12)));
		// isIn asks the reverse: whether the receiver lies inside the argument.
		Assert.True(new MBR(1, 1, 2, 2).isIn(box));
		Assert.False(box.isIn(new MBR(1, 1, 2, 2)));

		// merge grows the box to cover each argument and skips null. Starting from an empty box,
		// an all-negative box comes out unchanged.
		MBR merged = new MBR();
		merged.merge(new MBR(1, 1, 2, 2));
		merged.merge(new MBR(-1, 0, 0, 5));
		merged.merge(null);
		Assert.Equal(new MBR(-1, 0, 2, 5), merged);
		MBR negative = new MBR();
		negative.merge(new MBR(-5, -6, -2, -3));
		Assert.Equal(new MBR(-5, -6, -2, -3), negative);
	}
}
