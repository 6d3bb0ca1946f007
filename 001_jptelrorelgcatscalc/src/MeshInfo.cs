namespace jp.telrorel.gcat.scalc
{
	/// <summary>
	/// One row of the mesh table: a first-level mesh code, its place name and its plane
	/// rectangular zone. Its text is the line form of mesh.info, e.g. "5339,東京,9".
	/// </summary>
	public class MeshInfo
	{
		virtual public int Kei
		{
			get
			{
				return kei;
			}
			
		}
		private int code;
		private System.String name;
		private int kei;
		
		public MeshInfo(int code, System.String name, int kei)
		{
			this.code = code;
			this.name = name;
			this.kei = kei;
		}
		
		/// <summary>
		/// The four corner values in the zone's plane coordinates are accepted as MeshParameter
		/// lists them; no caller reads them.
		/// </summary>
		public MeshInfo(int code, System.String name, int kei, double x1, double y1, double x2, double y2) : this(code, name, kei)
		{
		}
		
		public override System.String ToString()
		{
			return code + "," + name + "," + kei;
		}
	}
}
