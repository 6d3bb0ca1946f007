using System;
using System.Collections;
using System.IO;
using System.Text;
// MeshCodeInfo File Format used by MeshCodeManagerClass: 
//     meshcode,encoding-name of tag,kei[:latitude:range-range,longitude:range-range]
// exsample:
//     6339,勝浦,6,55:42-44,33:46-47
namespace jp.telrorel.gcat.scalc
{
	
	/// <summary>
	/// Mesh code manager & parameter container.
	/// </summary>
	public class MeshCodeManager
	{
		/// <summary>Returns an instance of Mesh code manager</summary>
		public static MeshCodeManager Instance
		{
			get
			{
				// The lock on the type object makes concurrent first calls create a single
				// instance.
				lock (typeof(MeshCodeManager)){
					if (_instance == null){
						_instance = new MeshCodeManager();
					}
					return _instance;
				}
			}
		}
		
		/// <summary>Set/gets the file name holds parameter of MeshCodeInfo.</summary>
		virtual  public System.String ParameterFilename
		{
			get
			{
				return paramfile;
			}
			set
			{
				paramfile = value;
			}
		}
		/// <summary>Set/gets the file encoding which to be used as file encoding of MeshCodeInfo.</summary>
		virtual  public System.String ParameterFileEncoding
		{
			get
			{
				return enc;
			}
			set
			{
				enc = value;
			}
		}
		/// <summary>Is this ready for use?</summary>
		virtual  public bool Ready
		{
            get
            {
                if (meshMap != null && meshMap.Count > 0) return true;
                else return false;
            }
		}
		private static MeshCodeManager _instance;
		private System.String paramfile = "mesh.info";
		private System.String enc = "SJIS";
		private static System.Collections.Hashtable meshMap;
		
		private MeshCodeManager()
		{
			// Starts from the built-in table in MeshParameter, so Ready can be true before any
			// file is loaded.
			meshMap = MeshParameter.map;
		}
		
		/// <summary>Load parameter from specified file.</summary>
		virtual public void  loadParameter()
		{
            FileInfo fileInfo = new FileInfo(paramfile);
            // A missing file leaves the current table untouched and only reports to standard
            // error.
            if (!(File.Exists(fileInfo.FullName) || Directory.Exists(fileInfo.FullName))){
				System.Console.Error.WriteLine(paramfile + " is not found.");
				return ;
			}
			// The table is replaced, not merged, so a reload drops every code the previous table
			// held.
			meshMap = System.Collections.Hashtable.Synchronized(new System.Collections.Hashtable());
			StreamReader rdr = null;
			
			try
			{
				// The encoding is looked up before the file is opened, so an unknown one leaves no
				// stream open.
				rdr = new StreamReader(paramfile, System.Text.Encoding.GetEncoding(enc));
				System.String line = null;
				while ((line = rdr.ReadLine()) != null)
				{
					addLine(line);
				}
			}
			catch (System.Exception e) when (e is System.IO.IOException || e is System.ArgumentException)
			{
				// An unknown encoding (ArgumentException) or any IO failure ends reading here,
				// keeping the lines already added.
				System.Console.Error.WriteLine(enc + " is not supported encoding.");
			}
			finally
			{
				try
				{
					rdr.Close();
				}
				catch (System.Exception)
				{
					
				}
			}
		}
		
		/// <summary>
		/// Reads one "meshcode,name,kei" line; any further range fields are ignored. A bad line is
		/// reported and skipped.
		/// </summary>
		private void addLine(System.String line)
		{
			SupportClass.Tokenizer tok = new SupportClass.Tokenizer(line, ",");
			int meshCode = 0;
			System.String name = null;
			int kei = -1;
			while (tok.HasMoreTokens())
			{
				try
				{
					meshCode = System.Int32.Parse(tok.NextToken());
					name = tok.NextToken();
					kei = System.Int32.Parse(tok.NextToken());
				    // A duplicate mesh code overwrites the earlier entry.
				    meshMap[meshCode] = new MeshInfo(meshCode, name, kei);
				}
				catch (System.Exception)
				{
					System.Console.Error.WriteLine("Error: " + line);
				}
				finally
				{
					meshCode = 0;
					name = null;
					kei = -1;
				}
				// Returns after the first pass, so each line yields at most one entry.
				return;
			}
		}
		
		/// <summary>Returns MeshCodeInfo for the specified meshcode.</summary>
		public virtual MeshInfo getMeshInfo(int meshCode)
		{
			return (MeshInfo) meshMap[meshCode];
		}
		
		/// <summary>Returns an Enumeration of all the meshcode.</summary>
		public virtual System.Collections.IEnumerator keys()
		{
			return meshMap.Keys.GetEnumerator();
		}
		
		
		/// <summary>
		/// Builds the first-level code from latitude in 40-minute rows and longitude minus 100,
		/// e.g. 35.7, 139.7 gives 53 and 39, so 5339. Returns 0 when the code is not in the table.
		/// </summary>
		public virtual int getProperKei(double lat, double lng) {
			int _lat = (int)(lat * 60 / 40); 
			int _lng = (int)(lng) - 100;
			String meshcode = System.Convert.ToString(_lat) + System.Convert.ToString(_lng);
			int imeshcode = int.Parse(meshcode);
			MeshInfo info = this.getMeshInfo(imeshcode);
			if (info == null) return 0;
			else return info.Kei;
		}
		
		[STAThread]
		public static void  Main(System.String[] argv)
		{
			int code = 5339;
			if (argv.Length > 0)
				code = System.Int32.Parse(argv[0]);
			MeshCodeManager mcm = Instance;
			if (!mcm.Ready){
				mcm.ParameterFilename = "./lib/mesh.info";
				mcm.ParameterFileEncoding = "SJIS";
				System.Console.Out.Write("loading parameter...");
				mcm.loadParameter();
				System.Console.Out.WriteLine("done.");
			}
			
			MeshInfo meshInfo = mcm.getMeshInfo(code);
			System.Console.Out.WriteLine(meshInfo);
		}
	}
}
