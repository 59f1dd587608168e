/*
 * Declares plain enumerations for download progress, camera capture and pixel formats, book modes,
 * GPS provider and error status, compass directions, threading and video playback state; none
 * carries behaviour, and only the capture type sets explicit values.
 */
using UnityEngine;
using System;

public enum BundleDownloadState
{
	InProgress, Failure, Success
}

public enum CameraCaptureObject
{
	WEBCAM,
	SCREEN,
	ALL_OBJECTS
}

public enum CameraCaptureType
{
	/// <summary>
	/// Values are bit-style, so VIDEO_AND_AUDIO (3) equals VIDEO (1) | AUDIO (2).
	/// </summary>
	VIDEO = 1,
	AUDIO = 2,
	VIDEO_AND_AUDIO = 3
}

public enum CameraPixelFormat
{
	UNKNOWN,
	UYVY,
	YUY2,
	RGB565,
	RGB555,
	RGB24,
	RGB32,
	BGR32,
	YUV420,
	YUV411,
	YUV444,
	YVYU,
	GREY8,
	GREY16,
	RAW8,
}

[System.Serializable]
public enum DreamBookModes
{
	CustomBooksMode,
	WordRecognitionMode
}

public enum GPSProvider
{
	GPS_PROV_GPS, GPS_PROV_NETWORK, GPS_PROV_UNKNOWN
}

public enum GPSStatus 
{
	GPS_ERROR_NONE, GPS_ERROR_LOCATION_UNKNOWN, GPS_ERROR_DENIED, GPS_ERROR_HEADING_FAILURE, GPS_ERROR_OUT_OF_SERVICE, GPS_ERROR_TEMPORARILY_UNAVAILABLE 
}

public enum LatDir
{
	NORTH, SOUTH
}

public enum LonDir
{
	EAST, WEST
}

public enum ThreadMode
{
	THREAD_MULTI, THREAD_SINGLE, THREAD_AUTO, THREAD_MANUAL
}

public enum VideoStatus
{
	VID_STATUS_STOPPED, VID_STATUS_PLAYING, VID_STATUS_PAUSED, VID_STATUS_READY
}
