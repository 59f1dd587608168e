/*
 * Holds per-prefab data: animation objects, model-tag mounts, audio sources, a default rotation
 * and position, and a gyro flag exposed through a write-only and a read-only property.
 */
using UnityEngine;

/// <summary>
/// 预制体中的一些点击事件及其他事件
/// </summary>
public class SciencePublishAnimationEvent : MonoBehaviour {
	
	//在科普SciencePublish中动画名称数组属性
	public GameObject[] animationObjects;

	//在科普SciencePublish中模型管理对象数组属性
	public GameObject[] modelTagMounts;
	
	//在科普SciencePublish中声音对象数组
	public AudioSource[] audios;

	//模型旋转角度
	public Vector3 rot = new Vector3 (0f, 180f, 0f);

	//模型位置
	public Vector3 pos = new Vector3 (0f, -1f, 5f);

	//是否支持陀螺仪（单纯的语音识别特殊处理）
	private bool isSupportGyro = true;

	public bool setIsSupportGyro{
		set{
			isSupportGyro = value;
		}
	}

	public bool getIsSupportGyro{
		get{
			return isSupportGyro;
		}
	}

	void Start () {}

	void Update () {}
}
