/*
 * Renders a chosen camera into an off-screen texture scaled to 240 pixels wide and saves it as a
 * PNG in persistent storage, overwriting the same file each time. The static members reach the
 * single instance set in Awake, so Shot, Camera and GetPicturePath need that Awake to have run
 * first.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;


public class ShopScreenShotUtil : MonoBehaviour {

	/// <summary>
	/// Json截屏图片宽度大小
	/// </summary>
	const float SCREEN_SHOT_WIDTH = 240f;

	/// <summary>
	/// Json截屏图片生成路径
	/// </summary>
	public const string CAPTURE_FILE_NAME = "ShopLotteryShare.png";

	/// <summary>
	/// 静态实例
	/// </summary>
	static ShopScreenShotUtil mInstance;

	/// <summary>
	/// 截屏图片完整路径
	/// </summary>
	static string mPicturePath;

	/// <summary>
	/// 截屏摄像机
	/// </summary>
	public Camera captureCamera;

	private void Awake () {

		mInstance = this;

        mPicturePath = Application.persistentDataPath + "/" + CAPTURE_FILE_NAME;
    }
	/// <summary>
	/// 截图Capture
	/// </summary>
	public static void Shot () {

		mInstance.TackCapture ();
	}

	/// <summary>
	/// 截图
	/// </summary>
	private void TackCapture() {

		// Scales both sides by the same factor to keep the aspect ratio. A 1080 by 1920 screen
		// gives s of about 0.222 and a 240 by 426 texture after truncation.
		float s =  SCREEN_SHOT_WIDTH / Screen.width;
		CaptureCamera (captureCamera,new Rect(0,0,Screen.width * s,Screen.height * s),mPicturePath);
	}

	/// <summary>
	/// 捕获摄像机,隐藏了SV
	/// </summary>
	/// <param name="camera">摄像机</param>
	/// <param name="rect">捕获区域大小</param>
	/// <param name="imgPath">保存图片</param>
	private void CaptureCamera(Camera camera, Rect rect, string imgPath) {

		// 创建一个RenderTexture对象   
		RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 24);
		// 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机   
		camera.targetTexture = rt;   	
		camera.Render();   
		// 激活这个rt, 并从中中读取像素。   
		RenderTexture.active = rt;   

		Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height,TextureFormat.RGB24,false);

		screenShot.ReadPixels (rect, 0, 0);
		screenShot.Apply ();   
		// 重置相关参数，以使用camera继续在屏幕上显示   
		camera.targetTexture = null;
		// With the target texture cleared above and the active texture reset here, the camera
		// draws to the screen again and rt can be destroyed.
		RenderTexture.active = null;
		GameObject.Destroy(rt);   

		// 最后将这些纹理数据，成一个png图片文件   
		byte[] bytes = screenShot.EncodeToPNG();   
		GameObject.Destroy(screenShot);
		File.WriteAllBytes(imgPath, bytes);   
	}

	public static string GetPicturePath()
	{
		return mPicturePath;
	}

	public static Camera Camera
	{
		get
		{
			return mInstance.captureCamera;
		}
		set
		{
			mInstance.captureCamera = value;
		}
	}
}
