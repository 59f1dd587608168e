/*
 * Plain container of public fields for one model node: its transform, mesh geometry, material ids,
 * skinning data and per-channel animation keys; it has no methods, so any filling or reading is
 * done by other code.
 */
using UnityEngine;

public class FBXdata
{
	/// <summary>
	/// ID starts at 1 for every new instance, while every other field keeps its default of zero or
	/// null until assigned.
	/// </summary>
	public int ID = 1;

	public float scaleFactor;

	public type theType;

	public string name;

	public int[] boneID;

	public int boneMeshID;

	public int haveSkinRoot;

	public int parent;

	public Vector3 position;

	public Vector3 rotation;

	public Quaternion rotation_Quat;

	public Vector3 scale;

	public Vector3[] verts;

	public int[] triangleIndex;

	public int[][] subtriangleIndex;

	public Vector3[] normals;

	public Vector4[] tangents;

	public Vector2[] uv1;

	public int[] matid;

	public bool haveAni;

	public string ani_path;

	public float[] ani_txTime;

	public float[] ani_tyTime;

	public float[] ani_tzTime;

	/// <summary>
	/// Rotation shares this one time array across four value arrays (x, y, z, w), while translation
	/// and scale each keep a separate time array per axis.
	/// </summary>
	public float[] ani_rTime;

	public float[] ani_sxTime;

	public float[] ani_syTime;

	public float[] ani_szTime;

	public float[] ani_txValue;

	public float[] ani_tyValue;

	public float[] ani_tzValue;

	public float[] ani_rxValue;

	public float[] ani_ryValue;

	public float[] ani_rzValue;

	public float[] ani_rwValue;

	public float[] ani_sxValue;

	public float[] ani_syValue;

	public float[] ani_szValue;

	public float[] ani_tykey;

	public float[] ani_tzkey;

	public float[] ani_rkey;

	public float[] ani_sxkey;

	public float[] ani_sykey;

	public float[] ani_szkey;

	public Matrix4x4 poseMatrix;

	public BoneWeight[] boneweight;
}
