using System;

namespace jp.telrorel.gcat.scalc
{
	/// <summary>
	/// 緯度経度からＸＹを求めるクラスです。
	///
	/// Usage:
	///  LatLong2XY ll2xy = new LatLong2XY();
	///  LatLong2XY ll2xy = new LatLong2XY(int kei);
	///
	///  ll2xy.Latitude = 33.05;   //latitude//(default:0)
	///  ll2xy.Longitude = 130.05  //longitude//(default:0)
	///  ll2xy.Kei = 3;
	///
	///  double x = ll2xy.X;
	///  double y = ll2xy.Y;
  ///  
  /// 系番号を後で変更したい場合には、
  /// LatLong2XY.Kei で系番号をセットできます。
	/// </summary>
	public class LatLong2XY {

    /// <summary>系番号の判定に使うMeshCodeManagerインスタンス
    /// </summary>
    private MeshCodeManager meshman;

    /// <summary>緯度
    /// </summary>
    private double lat;

    /// <summary>経度
    /// </summary>
    private double lng;

    /// <summary>系
    /// </summary>
		private int kei;

    /// <summary>ラジアンに変換した緯度
    /// </summary>
		private double r_lat;

    /// <summary>ラジアンに変換した経度
    /// </summary>
		private double r_lng;

    /// <summary>算出されたＸ座標
    /// </summary>
		private double x;

    /// <summary>算出されたＹ座標
    /// </summary>
		private double y;
    
    /// <summary>算出用パラメタが変わったかどうか 計算し直しが必要ならばTrueとする。
    /// </summary>
    private bool needsCalcFlag;

    /// <summary>緯度を設定します。
    /// 計算は、緯度経度がセットされた時点ではなく
    /// X,Yを取得する時に行われます。
    /// </summary>
    public virtual double Latitude {
      get {
        return lat / 10000;
      }
      set {
        // Stored times 10000 and read back as given: setting 33.05 stores 330500, which calc
        // decodes to degrees before zone detection.
        lat = value * 10000;
        NeedsCalcFlag = true;
      }
    }

    /// <summary>経度を設定します。
    /// 計算は、緯度経度がセットされた時点ではなく
    /// X,Yを取得する時に行われます。
    /// </summary>
    public virtual double Longitude {
      get {
        return lng / 10000;
      }
      set {
        // Same scaling as Latitude: 130.05 is stored as 1300500.
        lng = value * 10000;
        NeedsCalcFlag = true;
      }
    }

    /// <summary>系の設定。
    /// 計算は、系がセットされた時点ではなく
    /// X,Yを取得する時に行われます。
    /// </summary>
    public virtual int Kei
    {
      get {
        return kei;
      }
      set
      {
        // -1 asks calc to detect the zone from the coordinates. Any other value of 0 or below
        // makes X and Y double.MinValue.
        kei = value;
        NeedsCalcFlag = true;
      }
    }

    /// <summary>算出されたX座標を返します。
    /// この時点で計算しなおしが必要であれば計算を行います。
    /// </summary>
    public virtual double X {
      get {
        // Whichever of X, Y or Invalid is read first computes both coordinates; the others reuse
        // them until a setter raises the flag again.
        if (needsCalcFlag)
          calc();
        return x;
      }
    }

    /// <summary>算出されたY座標を返します。
    /// この時点で計算しなおしが必要であれば計算を行います。
    /// </summary>
    public virtual double Y {
      get {
        if (needsCalcFlag)
          calc();
        return y;
      }
    }

    /// <summary>計算し直しが必要かどうかを設定します。
    /// </summary>
    private bool NeedsCalcFlag {
      set {
        lock(this) {
          needsCalcFlag = value;
        }
      }
    }

    /// <summary>算出されたX，Yが
    /// 無効とされる範囲の値であればTrue
    /// この時点で計算しなおしが必要であれば計算を行います。
    /// </summary>
    public virtual bool Invalid 
    {
      get 
      {
        if (needsCalcFlag) 
          calc();
        // Uses r_lat, r_lng and y (the easting) from the last calc, so calc must run first.
        Rate r = new Rate(r_lat, r_lng, y);
        return (!r.hanteiM());
      }
    }

    /// <summary>デフォルトコンストラクタ
    /// 系番号は-1(緯度経度から自動判定),その他0で初期化される。
    /// </summary>
    public LatLong2XY():this(-1)
    {}

    /// <summary>系番号を指定するコンストラクタ
    /// </summary>
    /// <param name="kei">
    ///   後で変更可能。
    ///   系番号は-1(緯度経度から自動判定),0以下(不正値),1以上(系番号)
    /// </param>
    public LatLong2XY(int kei) 
    {
      this.meshman = MeshCodeManager.Instance;
      // Forces the first read of X, Y or Invalid to compute, since x and y start at 0.
      this.NeedsCalcFlag = true;
      this.kei = kei;
    }

    /// <summary>算出用パラメタをもとにX，Yを算出する
    /// </summary>
    private void calc() 
    {
      // Radians receives the coordinates still scaled by 10000, as stored.
      Radians latitude = new Radians(lat);
      Radians longitude = new Radians(lng);
      r_lat = latitude.Radian;
      r_lng = longitude.Radian;
      XY xy;
      // The detected zone overwrites kei, so later coordinate changes reuse it instead of
      // detecting again, until Kei is set back to -1.
      if (kei == -1)
      {  //系番号を指定していない場合は
         //緯度経度をもとに系番号を求める
        kei = meshman.getProperKei(latitude.Angle,longitude.Angle);
      }
      if (kei > 0) 
      {
        xy = new XY(r_lat, r_lng, kei);
        x = xy.X;
        y = xy.Y;
      } 
      else 
      {
        // double.MinValue marks that no zone above 0 was available, whether given that way or
        // returned by getProperKei.
        x = double.MinValue;
        y = double.MinValue;
      }
      NeedsCalcFlag = false;
    }

    /// <summary>テスト用メインメソッド
    /// </summary>
    /// <param name="argv">コマンドライン引数
    /// 例) 131 33 2
    ///     経度　緯度　系
    /// </param>

    [STAThread]
    public static void Main(String[] argv) 
    {
      double lng = 131;
      double lat = 33;
      int kei = 2;
      // Arguments come as longitude, latitude, zone. With fewer than three, the defaults 131, 33
      // and 2 are used.
      if (argv.Length >= 3)
      {
        lng = Double.Parse(argv[0]);
        lat = Double.Parse(argv[1]);
        kei = Int32.Parse(argv[2]);
      }

      Console.Out.WriteLine("Lat:" + lat + ", Lng:" + lng 
                            + ", kei:" + kei);
      LatLong2XY ll2xy = new LatLong2XY(kei);
      ll2xy.Longitude = lng;
      ll2xy.Latitude = lat;
      Console.Out.WriteLine("X:" + ll2xy.X   
                            + ",Y:" + ll2xy.Y 
                            + " [" + ll2xy.Invalid + "]");
    }
  }
}
