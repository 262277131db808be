/*
 * Bridges the Java TDCallback interface of the TreasureData Android SDK to C# delegates: Java
 * calls onSuccess or onError by name, and onError forwards the exception's getMessage text.
 */
using UnityEngine;

public class AndroidTDCallback : AndroidJavaProxy
{
	OnSuccess cbOnSuccess;
	OnError cbOnError;

	public AndroidTDCallback(string label, OnSuccess onSuccess, OnError onError) : base("com.treasuredata.android.TDCallback")
	{
		this.cbOnSuccess = onSuccess;
		this.cbOnError = onError;
	}

	void onSuccess()
	{
		if (cbOnSuccess != null) {
			cbOnSuccess();
		}
	}

	void onError(string errorCode, AndroidJavaObject ex)
	{
		if (cbOnError != null) {
			cbOnError(errorCode, ex.Call<string>("getMessage"));
		}
	}
}
