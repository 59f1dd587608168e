/*
 * Translates between shader names and two integer schemes: a stored ID numbering ten names 0 to 9
 * in list order, and a preview ID that numbers the same ten names in a different order. Name
 * lookups lower-case both sides, and unknown input falls back to MXRdiffuse or its ID in each
 * scheme. Each name-to-ID method inverts its matching ID-to-name method for 0 to 9, so moving
 * between the schemes goes through the name.
 */
using System;
using UnityEngine;

public class MXRFBXShaderEnume
{
	public static int GetShaderID(string shaderName)
	{
		// Lower-casing both sides makes "MXRDIFFUSE" and "mxrdiffuse" both give 0; a null name
		// throws NullReferenceException at the first ToLower.
		if (shaderName.ToLower() == "MXRdiffuse".ToLower())
		{
			return 0;
		}
		if (shaderName.ToLower() == "TELLALOREmission".ToLower())
		{
			return 1;
		}
		if (shaderName.ToLower() == "TELLALORAlpha".ToLower())
		{
			return 2;
		}
		if (shaderName.ToLower() == "TELLALOREmissionAlpha".ToLower())
		{
			return 3;
		}
		if (shaderName.ToLower() == "TELLALORBump".ToLower())
		{
			return 4;
		}
		if (shaderName.ToLower() == "TELLALORBumpEmission".ToLower())
		{
			return 5;
		}
		if (shaderName.ToLower() == "TELLALORBumpEmissionAlpha".ToLower())
		{
			return 6;
		}
		if (shaderName.ToLower() == "MXRBSRE_base".ToLower())
		{
			return 7;
		}
		if (shaderName.ToLower() == "MXRcardefaultCar".ToLower())
		{
			return 8;
		}
		if (shaderName.ToLower() == "TELLALORReflective_alpha".ToLower())
		{
			return 9;
		}
		// Unknown names give 0, the same ID as MXRdiffuse, so they cannot be told apart from it.
		return 0;
	}

	public static string GetShaderString(int ID)
	{
		if (ID == 0)
		{
			return "MXRdiffuse";
		}
		if (ID == 1)
		{
			return "TELLALOREmission";
		}
		if (ID == 2)
		{
			return "TELLALORAlpha";
		}
		if (ID == 3)
		{
			return "TELLALOREmissionAlpha";
		}
		if (ID == 4)
		{
			return "TELLALORBump";
		}
		if (ID == 5)
		{
			return "TELLALORBumpEmission";
		}
		if (ID == 6)
		{
			return "TELLALORBumpEmissionAlpha";
		}
		if (ID == 7)
		{
			return "MXRBSRE_base";
		}
		if (ID == 8)
		{
			return "MXRcardefaultCar";
		}
		if (ID == 9)
		{
			return "TELLALORReflective_alpha";
		}
		// IDs outside 0 to 9, negatives included, fall back to MXRdiffuse.
		return "MXRdiffuse";
	}

	/// <summary>
	/// Preview IDs: 6 maps to MXRdiffuse, while 0 maps to TELLALORAlpha. An unknown ID also gives
	/// MXRdiffuse.
	/// </summary>
	public static string GetShaderStringByPreviewID(int ID)
	{
		if (ID == 6)
		{
			return "MXRdiffuse";
		}
		if (ID == 7)
		{
			return "TELLALOREmission";
		}
		if (ID == 0)
		{
			return "TELLALORAlpha";
		}
		if (ID == 8)
		{
			return "TELLALOREmissionAlpha";
		}
		if (ID == 2)
		{
			return "TELLALORBump";
		}
		if (ID == 3)
		{
			return "TELLALORBumpEmission";
		}
		if (ID == 4)
		{
			return "TELLALORBumpEmissionAlpha";
		}
		if (ID == 1)
		{
			return "MXRBSRE_base";
		}
		if (ID == 5)
		{
			return "MXRcardefaultCar";
		}
		if (ID == 9)
		{
			return "TELLALORReflective_alpha";
		}
		return "MXRdiffuse";
	}

	/// <summary>
	/// Mirror of GetShaderStringByPreviewID: TELLALORBump gives 2, and
	/// GetShaderStringByPreviewID(2) returns TELLALORBump.
	/// </summary>
	public static int GetShaderIDByPreviewName(string shaderName)
	{
		if (shaderName.ToLower() == "MXRdiffuse".ToLower())
		{
			return 6;
		}
		if (shaderName.ToLower() == "TELLALOREmission".ToLower())
		{
			return 7;
		}
		if (shaderName.ToLower() == "TELLALORAlpha".ToLower())
		{
			return 0;
		}
		if (shaderName.ToLower() == "TELLALOREmissionAlpha".ToLower())
		{
			return 8;
		}
		if (shaderName.ToLower() == "TELLALORBump".ToLower())
		{
			return 2;
		}
		if (shaderName.ToLower() == "TELLALORBumpEmission".ToLower())
		{
			return 3;
		}
		if (shaderName.ToLower() == "TELLALORBumpEmissionAlpha".ToLower())
		{
			return 4;
		}
		if (shaderName.ToLower() == "MXRBSRE_base".ToLower())
		{
			return 1;
		}
		if (shaderName.ToLower() == "MXRcardefaultCar".ToLower())
		{
			return 5;
		}
		if (shaderName.ToLower() == "TELLALORReflective_alpha".ToLower())
		{
			return 9;
		}
		// An unknown name returns 6, MXRdiffuse, the fallback that the other methods use.
		return 6;
	}
}
