/*
 * Stores one uniform's settings and converts them to and from rows of the Uniforms table in a
 * SQLite database. Colours are kept in the database as "r,g,b,a" text, and ColorToString and
 * StringToColor convert between that text and Unity Color values. LoadAllUniformsFromDB gets a
 * connection from GetDB, steps through every row and builds each object with
 * UniformFromQueryResult. Loading a single uniform is passed on to GT2_Uniforms.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

[Serializable]
public class GT_Uniform
{
	public int UniformID;
	public int ColorID;
	public string UniformName;

	public int Status;

	public int HelmetID;
	public int IsLight;

	public int PackID;

	/// <summary>
	/// Both start at 1, but UniformFromQueryResult overwrites them with the stored column values.
	/// </summary>
	public int LinkBaseColors = 1;
	public int LinkTrimColors = 1;

	public Color NumberColor;
	public Color NameColor;

	public Color BaseUpperC;
	public Color BaseLowerC;
	public Color TrimUpperC;
	public Color TrimLowerC;
	public Color HelmetBaseC;
	public Color HelmetTrimC;
	public Color ChestC;
	public int ChestInput;

	public int HelmetBaseInput;
	public int HelmetTrimInput;
	/// <summary>
	/// UniformFromQueryResult does not read this field, so uniforms loaded from the database keep
	/// false here.
	/// </summary>
	public bool excludeForOpponent;

	public static GT_Uniform LoadUniform(int uniID)
	{
		return GT2_Uniforms.LoadUniform(uniID);
	}

	static SQLiteDB GetDB()
	{
        var db = new SQLiteDB();
        // In the editor outside play mode, no running DB instance exists, so the bundle database
        // file is opened directly. In every other case the shared open connection is reused.
        if (Application.isEditor)
        {
            if (Application.isPlaying)
                db = DB.Instance.db;
            else
                db.Open(DB.BundleDBPath(true));
        }
        else
        {
            db = DB.Instance.db;
        }
        return db;
	}

	public static string ColorToString(Color inputColor)
	{
		// The invariant culture keeps the decimal point as '.', so ',' can only be the field
		// separator. Under a locale that writes 0,5 for one half, the text could not be split back
		// into four parts.
		string colorString = inputColor.r.ToString(CultureInfo.InvariantCulture) + ",";
		colorString += inputColor.g.ToString(CultureInfo.InvariantCulture) + ",";
		colorString += inputColor.b.ToString(CultureInfo.InvariantCulture) + ",";
		colorString += inputColor.a.ToString(CultureInfo.InvariantCulture);

		return colorString;
	}

	public static Color StringToColor(string colorString)
	{
		char[] splitChars = {','};
		// The input must have at least four comma-separated numbers in r,g,b,a order. For example,
		// "1,0.5,0,1" gives r=1, g=0.5, b=0, a=1. Fewer parts throw IndexOutOfRangeException, and
		// non-numeric parts make float.Parse throw.
		string[] colorCode = colorString.Split(splitChars);

		Color tmpColor = new Color();

		tmpColor.r = float.Parse(colorCode[0], CultureInfo.InvariantCulture);
		tmpColor.g = float.Parse(colorCode[1], CultureInfo.InvariantCulture);
		tmpColor.b = float.Parse(colorCode[2], CultureInfo.InvariantCulture);
		tmpColor.a = float.Parse(colorCode[3], CultureInfo.InvariantCulture);

		return tmpColor;
	}
	
	public static string appendIntVal(string appendString, int value) {
		// For example, ("a", 3) gives "a, 3".
		appendString += ", " + value.ToString();
		return appendString;
	}
	
	public static List<GT_Uniform> LoadAllUniformsFromDB()
	{
		string queryString = "SELECT * FROM Uniforms";
		
		SQLiteDB db = GetDB();
		SQLiteQuery query = new SQLiteQuery(db, queryString);
		
		List<GT_Uniform> tempList = new List<GT_Uniform>();
		
		while(query.Step())
        {
			tempList.Add(UniformFromQueryResult(query));	
		}
		query.Release();
		// Close only the connection that GetDB opened itself. The shared play-mode connection must
		// stay open for other callers.
		if (Application.isEditor && !Application.isPlaying)
			db.Close();
		
		return tempList;
	}
	
	public static GT_Uniform UniformFromQueryResult(SQLiteQuery qr)
    {
        // Columns are read by name, and each colour column must hold text that StringToColor can
        // parse, or the row fails to load.
        return new GT_Uniform
        {
            UniformID = qr.GetInteger("nUniformID"),
            ColorID = qr.GetInteger("nColorID"),
            UniformName = qr.GetString("sUniformName"),
            Status = qr.GetInteger("nStatus"),
            HelmetID = qr.GetInteger("nHelmetID"),
            IsLight = qr.GetInteger("nIsLight"),
            PackID = qr.GetInteger("nPackID"),
            NumberColor = StringToColor(qr.GetString("sNumberColor")),
            NameColor = StringToColor(qr.GetString("sNameColor")),
            BaseUpperC = StringToColor(qr.GetString("sBaseUpperColor")),
            BaseLowerC = StringToColor(qr.GetString("sBaseLowerColor")),
            TrimUpperC = StringToColor(qr.GetString("sTrimUpperColor")),
            TrimLowerC = StringToColor(qr.GetString("sTrimLowerColor")),
            HelmetBaseC = StringToColor(qr.GetString("sHelmetBaseColor")),
            HelmetTrimC = StringToColor(qr.GetString("sHelmetTrimColor")),
            ChestC = StringToColor(qr.GetString("sChestColor")),
            LinkBaseColors = qr.GetInteger("nLinkBaseColors"),
            LinkTrimColors = qr.GetInteger("nLinkTrimColors"),
            ChestInput = qr.GetInteger("nChestInput"),
            HelmetBaseInput = qr.GetInteger("nHelmetBaseInput"),
            HelmetTrimInput = qr.GetInteger("nHelmetTrimInput"),
        };
	}
}
