/*
 * Loads images into UI textures from the device gallery, the network or a file cache in
 * persistentDataPath, and scales, crops and rotates textures. A gallery pick is routed to the
 * profile texture of whichever sub-menu is open, then scaled and centre-cropped to 640x640.
 * Network loads retry each frame until a texture arrives, unless doLoop is false. LoadCachedImage
 * tries a cached copy first and falls back to download-and-cache. CPU scaling in ThreadedScale
 * splits rows across threads that write into static buffers shared with BilinearScale and
 * PointScale, so only one such scale may run at a time.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.IO;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Collections.Generic;

public class ImageManager : MonoBehaviour {

	#region Variables

	public static ImageManager instance;

	public bool isTakingScreenshot;
	public bool isSavingProfileImage;
	public Kakera.Unimgpicker imagePicker;

	/// <summary>
	/// Scratch state for ThreadedScale: the source and destination pixels, widths and ratios are
	/// written before the worker threads start and are read by them, so two scales must not
	/// overlap.
	/// </summary>
	static Color[] texColors, newColors;
	static int texWidth, newTexWidth;
	static float ratioX, ratioY;
	/// <summary>
	/// Counts finished row slices. Each worker and the calling thread increments it under the
	/// mutex, and ThreadedScale polls it until it reaches the slice count.
	/// </summary>
	static int finishCount;
	static Mutex mutex;

	#endregion

	#region Functions

	void Awake () { 
		if(instance != null && instance != this) { 
			Destroy (this.gameObject);
			return; 
		}
		instance = this;
	}

	void Start () {
	}

	void Update() {
	}

	void OnEnable()
	{
		// Subscribes on every enable and unsubscribes on every disable, so one handler of each is
		// held while enabled.
		imagePicker.Completed += SelectImageComplete;
		imagePicker.Failed += SelectImageFailed;
	}

	void OnDisable()
	{
		imagePicker.Completed -= SelectImageComplete;
		imagePicker.Failed -= SelectImageFailed;
	}

	public void SelectImage() {
		imagePicker.Show("Silahkan pilih foto anda", "unimgpicker", 1024);
	}

	void SelectImageComplete(string path) {
		// A pick that arrives while any other sub-menu is open is ignored.
		if (MenuManager.instance.currentSubMenu == SUB_MENU_LIST.SML_ACCOUNT) {
			StartCoroutine (LoadLocalImage (path, AccountMenuManager.instance.textureProfilePic));
		} else if (MenuManager.instance.currentSubMenu == SUB_MENU_LIST.SML_PROFILE) {
			StartCoroutine (LoadLocalImage (path, ProfileMenuManager.instance.textureProfilePic));
		}
	}

	void SelectImageFailed(string message) {
		Debug.Log ("select image failed : " + message);
	}

	IEnumerator LoadLocalImage(string path, UITexture texture) {
		Texture2D offerTexture = null;

		// A failed load leaves offerTexture null, so the loop retries the same path one frame
		// later, with no limit.
		do {
			string imageUrl = "file://" + path;
			Debug.Log ("loading banner : " + imageUrl);

			WWW loader = new WWW(imageUrl);
			yield return loader;

			if (string.IsNullOrEmpty (loader.error)) {
				//ambil gambar dari loader lalu gambar ini menjadi sprite
				offerTexture = loader.texture;
				int finalWidth = 640;
				int scaledLenghtWidth = finalWidth;
				int scaledLenghtHeight = finalWidth;
				// A square image is not portrait, so it takes the landscape branch.
				bool isPortait = (offerTexture.height > offerTexture.width);
				//yang lebih besar disesuaikan ukurannya dengan 640, sementara satunya diproporsikan
				if (offerTexture.height == finalWidth && offerTexture.width == finalWidth) {
					//don't do anything
				} else if (isPortait) {
					// Portrait: the width becomes 640 and the height keeps the aspect ratio. For
					// example, 800x1200 gives 640*1200/800 = 960, so the texture is scaled to
					// 640x960.
					int newHeight = (scaledLenghtWidth * offerTexture.height) / offerTexture.width;
					scale (offerTexture, scaledLenghtWidth, newHeight);
					scaledLenghtHeight = newHeight;
				} else {
					//ini bila landscape
					int newWidth = (scaledLenghtHeight * offerTexture.width) / offerTexture.height;
					scale (offerTexture, newWidth, scaledLenghtHeight);
					scaledLenghtWidth = newWidth;
				}
				int startWidth = 0;
				if (scaledLenghtWidth > finalWidth) {
					// Centres the crop horizontally: a width of 1137 gives (1137-640)/2 = 248
					// columns skipped on the left.
					startWidth = Mathf.FloorToInt ((float)(scaledLenghtWidth - finalWidth)) / 2;
				}
				int startHeight = 0;
				if (scaledLenghtHeight > finalWidth) {
					// For the 640x960 case, (960-640)/2 = 160 rows are skipped, counted from the
					// bottom as Unity pixel coordinates are.
					startHeight = Mathf.FloorToInt ((float)(scaledLenghtHeight - finalWidth)) / 2;
				}
				// Only a 640x640 image is left unscaled; a smaller one is scaled up like a larger
				// one is scaled down, so the 640x640 block always lies inside the texture.
				Color[] colors = offerTexture.GetPixels (startWidth, startHeight, finalWidth, finalWidth); 
				// The crop goes into a new texture, which replaces the scaled one in offerTexture.
				Texture2D newTexture = new Texture2D (finalWidth, finalWidth); 
				newTexture.SetPixels (colors);
				newTexture.Apply ();
				offerTexture = newTexture;
				texture.mainTexture = offerTexture;
			}

			yield return 0;
		} while (offerTexture == null);
	}

	public IEnumerator LoadAndCacheImage(string imageUrl, UITexture texture, string theType = "", int theIndex = 0, bool doLoop = true)
	{
		Texture2D offerTexture = null;
		// Clears the target first so the previous image does not show while loading.
		texture.mainTexture = null;

		// An empty URL skips loading and leaves the texture cleared.
		if (!string.IsNullOrEmpty (imageUrl)) {
			do {
				WWW loader = new WWW(imageUrl);
				yield return loader;

				if (string.IsNullOrEmpty (loader.error)) {
					//ambil gambar dari loader lalu gambar ini menjadi sprite
					offerTexture = loader.texture;
					texture.mainTexture = offerTexture;

					//lalu gambar ini disimpan di persistentDataPath
					string myfile_name = Path.GetFileName (imageUrl);

					string destination = Application.persistentDataPath + "/" + myfile_name;
					File.WriteAllBytes(destination, loader.bytes);
				}

				// With doLoop false a failed download is tried once; otherwise it repeats every
				// frame until it succeeds.
				yield return 0;
			} while (offerTexture == null && doLoop);
		} 
		yield return 0;
	}

	public IEnumerator LoadCachedImage(string imageUrl, UITexture texture, string theType = "", int theIndex = 0, bool doLoop = true)
	{
		Texture2D offerTexture = null;
		texture.mainTexture = null;

		string justFilename = Path.GetFileName (imageUrl);
		string localName = Application.persistentDataPath + "/" + justFilename;

		bool tempLoadFromWww = true;
		// A cached file that fails to load falls through to a fresh download, as a missing one
		// does.
		if (File.Exists(localName)) {
			WWW cacheLoader = new WWW ("file://" + localName);
			yield return cacheLoader;

			if (string.IsNullOrEmpty (cacheLoader.error)) {
				texture.mainTexture = cacheLoader.texture;
				tempLoadFromWww = false;
			}
		}

		if (tempLoadFromWww) {
			// Passes doLoop and the other arguments on unchanged.
			yield return LoadAndCacheImage (imageUrl, texture, theType, theIndex, doLoop);
		}
	}
		

	public IEnumerator LoadGeneralImage(string imageUrl, UITexture texture, bool doLoop = true) {
		// Unlike the loaders above, an empty URL leaves the current texture in place.
		if (string.IsNullOrEmpty (imageUrl)) {
			yield return 0;
		} else {
			Texture2D offerTexture = null;
			texture.mainTexture = null;

			do {
				Debug.Log ("loading image : " + imageUrl);
				WWW loader = new WWW(imageUrl);
				yield return loader;

				if (string.IsNullOrEmpty (loader.error)) {
					//ambil gambar dari loader lalu gambar ini menjadi sprite
					offerTexture = loader.texture;
					texture.mainTexture = offerTexture;
				}
				yield return 0;
			} while (offerTexture == null && doLoop);
		}
	}

	public IEnumerator LoadMainProfilePic(string imageUrl, UITexture textureEdit, UITexture textureProfile, string fbImageUrl)
	{
		Texture2D offerTexture = null;

		do {
			WWW loader = new WWW(imageUrl);
			yield return loader;

			if (string.IsNullOrEmpty (loader.error)) {
				//ambil gambar dari loader lalu gambar ini menjadi sprite
				offerTexture = loader.texture;
				textureEdit.mainTexture = offerTexture;
				textureProfile.mainTexture = offerTexture;
			} else {
				// When the first URL fails, the second is tried in the same pass. The loop repeats
				// until one of them gives a texture, and both UI textures then show it.
				WWW fbLoader = new WWW(fbImageUrl);
				yield return fbLoader;
				if (string.IsNullOrEmpty (fbLoader.error)) {
					offerTexture = fbLoader.texture;
					textureEdit.mainTexture = offerTexture;
					textureProfile.mainTexture = offerTexture;
				}
			}

			yield return 0;
		} while (offerTexture == null);

		//menyimpan foto fb yang default sebagai foto profil pertama
		instance.SaveInitialFbProfileImage(offerTexture, 0);
	}

	public void TakeScreenshot () {
		// The flag blocks a second capture until the running one has written its file.
		if (!isTakingScreenshot) {
			StartCoroutine (ShareImageShot());
		}
	}

	public void SaveProfileImage(Texture2D textureProfilePic, int profilePicNum) {
	}

	public void SaveInitialFbProfileImage(Texture2D textureProfilePic, int profilePicNum) {
	}

	IEnumerator ShareImageShot () {
		isTakingScreenshot = true;

		// wait for graphics to render
		yield return new WaitForEndOfFrame();
		
		// create a texture to pass to encoding
		Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		
		// put buffer into texture
		screenTexture.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
		screenTexture.Apply();

		// Shrinks the capture in place to 149x198 with point sampling before encoding.
		Point (screenTexture, 149, 198);

		byte[] dataToSave = screenTexture.EncodeToPNG();
		Destroy(screenTexture);
		// Written to persistentDataPath under appName, replacing the previous file.
		// UploadProfileImage writes to the same path.
		string destination = Path.Combine(Application.persistentDataPath, GlobalManager.instance.appName);
		File.WriteAllBytes(destination, dataToSave);

		isTakingScreenshot = false;
	}

	void UploadProfileImage (Texture2D textureProfilePic, string profilePicName, int profilePicNum, bool replaceCurrentImage) {
		isSavingProfileImage = true;
		byte[] encodedTexture = textureProfilePic.EncodeToPNG();
		string destination = Path.Combine(Application.persistentDataPath, GlobalManager.instance.appName);
		File.WriteAllBytes(destination, encodedTexture);

		//saved the file locally, so no need to upload to server
	}

	public Texture2D scaled (Texture2D src, int width, int height, FilterMode mode = FilterMode.Trilinear) {
		Rect texR = new Rect (0, 0, width, height);
		// Leaves the scaled image in the active render target, and ReadPixels below copies it from
		// there, so the two must run in this order.
		_gpu_scale (src, width, height, mode);

		//Get rendered data back to a new texture
		Texture2D result = new Texture2D (width, height, TextureFormat.ARGB32, true);
		result.Resize (width, height);
		result.ReadPixels (texR, 0, 0, true);
		return result;
	}

	public void scale (Texture2D tex, int width, int height, FilterMode mode = FilterMode.Trilinear) {
		Rect texR = new Rect (0, 0, width, height);

		_gpu_scale (tex, width, height, mode);
		// Resize drops the old pixels before ReadPixels fills them from the render target.
		// Apply(true) then uploads them and rebuilds mipmaps.
		tex.Resize (width, height);
		tex.ReadPixels (texR, 0, 0, true);
		tex.Apply (true);
	}

	// Internal unility that renders the source texture into the RTT - the scaling method itself.
	void _gpu_scale (Texture2D src, int width, int height, FilterMode fmode) {
		//We need the source texture in VRAM because we render with it
		src.filterMode = fmode;
		src.Apply (true);

		//Using RTT for best quality and performance. Thanks, Unity 5
		RenderTexture rtt = new RenderTexture (width, height, 32);

		//Set the RTT in order to render to it
		Graphics.SetRenderTarget (rtt);

		//Setup 2D matrix in range 0..1, so nobody needs to care about sized
		GL.LoadPixelMatrix (0, 1, 1, 0);

		//Then clear & draw the texture to fill the entire RTT.
		GL.Clear (true, true, new Color (0, 0, 0, 0));
		Graphics.DrawTexture (new Rect (0, 0, 1, 1), src);
	}

	Texture2D TextureResize(Texture2D texture,int newWidth, int newHeight, bool apply) {
		Texture2D result = new Texture2D(newWidth,newHeight);
		// The ratio is source pixels per destination pixel; for example, going from 3 to 2 pixels
		// wide gives 1.5.
		Vector2 ratio = new Vector2((float)texture.width/newWidth,(float)texture.height/newHeight);
		Vector2 nextWeight = new Vector2(0,0);
		Vector2 floorWeight = new Vector2(0,0);
		Vector2 ones = new Vector2(1,1);
		
		float floorX, floorY,nextX,nextY;
		Color colorA = new Color(), colorB = new Color(), colorC = new Color(), colorD = new Color();

		Color[] sourceColors = texture.GetPixels();
		Color[] resultColors = result.GetPixels();
		
		for (int ctrx = 0; ctrx < newWidth; ctrx++){
			for(int ctry = 0; ctry < newHeight; ctry++){
				// For ctrx = 1 with ratio 1.5, floorX is 1 and the weight towards nextX = 2 is
				// 0.5, so the two columns mix evenly.
				floorX = Mathf.Floor(ctrx * ratio.x);
				floorY = Mathf.Floor(ctry * ratio.y);
				
				// get the four closest pixel from the original texture
				nextX = floorX + 1;
				// At the last column or row the neighbour is clamped to the pixel itself, so the
				// index stays inside the source.
				if(nextX >= texture.width)
					nextX = floorX;
				nextY = floorY + 1;
				if(nextY >= texture.height)
					nextY = floorY;

				nextWeight = new Vector2(ctrx * ratio.x - floorX, ctry * ratio.y - floorY);
				floorWeight = ones - nextWeight;

				colorA = sourceColors[(int)(floorY * texture.width + floorX)];
				colorB = sourceColors[(int)(floorY * texture.width + nextX)]; 
				colorC = sourceColors[(int)(nextY * texture.width + floorX)];
				colorD = sourceColors[(int)(nextY * texture.width + nextX)];

				// calculate new blended color for new pixel
				float blendRed = (floorWeight.x * colorA.r +
				                    nextWeight.x * colorB.r) * floorWeight.y + (floorWeight.x * colorC.r +
				                                                 nextWeight.x * colorD.r) * nextWeight.y;
				float blendGreen = (floorWeight.x * colorA.g +
				                    nextWeight.x * colorB.g) * floorWeight.y + (floorWeight.x * colorC.g +
				                                                 nextWeight.x * colorD.g) * nextWeight.y;
				float blendBlue = (floorWeight.x * colorA.b +
				                   nextWeight.x * colorB.b) * floorWeight.y + (floorWeight.x * colorC.b +
				                                                nextWeight.x * colorD.b) * nextWeight.y;
				float blendAlpha = (floorWeight.x * colorA.a +
				                    nextWeight.x * colorB.a) * floorWeight.y + (floorWeight.x * colorC.a +
				                                                 nextWeight.x * colorD.a) * nextWeight.y;

				// The destination index is row-major: row ctry times the result width, plus column
				// ctrx.
				resultColors[ctry * result.width + ctrx] = new Color(blendRed, blendGreen, blendBlue, blendAlpha);
			}
		}

		result.SetPixels(resultColors);

		if(apply) result.Apply();

		return result;
	}

	public void Point(Texture2D tex, int newWidth, int newHeight) {
		ThreadedScale(tex, newWidth, newHeight, false);
	}
	
	public void Bilinear(Texture2D tex, int newWidth, int newHeight) {
		ThreadedScale(tex, newWidth, newHeight, true);
	}
	
	private void ThreadedScale(Texture2D tex, int newWidth, int newHeight, bool useBilinear) {
		texColors = tex.GetPixels();
		newColors = new Color[newWidth * newHeight];
		if (useBilinear) {
			// Bilinear uses (size - 1) / new size so that floor + 1 never passes the last source
			// pixel. For example, 300 to 149 wide gives 299/149 ≈ 2.007, and x = 148 maps to
			// column 297 with neighbour 298.
			ratioX = 1.0f / ((float)newWidth / (tex.width - 1));
			ratioY = 1.0f / ((float)newHeight / (tex.height - 1));
		}
		else {
			// Point sampling uses size / new size. For example, 300 to 149 gives about 2.013, so x
			// = 10 samples column 20.
			ratioX = ((float)tex.width) / newWidth;
			ratioY = ((float)tex.height) / newHeight;
		}
		texWidth = tex.width;
		newTexWidth = newWidth;
		// There are never more slices than rows, so each slice gets at least one row. A newHeight
		// of zero makes cores zero, and the division below throws.
		var cores = Mathf.Min(SystemInfo.processorCount, newHeight);
		var slice = newHeight/cores;
		
		finishCount = 0;
		if (mutex == null) {
			mutex = new Mutex(false);
		}
		if (cores > 1) {
			int i = 0;
			// The first cores-1 slices go to new threads. The calling thread takes the last slice,
			// which also picks up any remainder rows: 198 rows on 4 cores gives 0-49, 49-98 and
			// 98-147 on threads and 147-198 here.
			for (i = 0; i < cores-1; i++) {
				ThreadData threadData = new ThreadData(slice * i, slice * (i + 1));
				ParameterizedThreadStart ts = useBilinear ? new ParameterizedThreadStart(BilinearScale) : new ParameterizedThreadStart(PointScale);
				Thread thread = new Thread(ts);
				thread.Start(threadData);
			}
			ThreadData finalData = new ThreadData(slice * i, newHeight);
			if (useBilinear) {
				BilinearScale(finalData);
			}
			else {
				PointScale(finalData);
			}
			// Waits with 1 ms sleeps until every slice, including this thread's own, has reported
			// in.
			while (finishCount < cores) {
				Thread.Sleep(1);
			}
		}
		else {
			ThreadData allRowsData = new ThreadData(0, newHeight);
			if (useBilinear) {
				BilinearScale(allRowsData);
			}
			else {
				PointScale(allRowsData);
			}
		}

		// Resize waits until all slices finish, since the workers index texColors by the old
		// width.
		tex.Resize(newWidth, newHeight);
		tex.SetPixels(newColors);
		tex.Apply();

		// Drops the large pixel arrays once they have been copied.
		texColors = null;
		newColors = null;
	}

	public void BilinearScale (System.Object obj) {
		ThreadData threadData = (ThreadData) obj;
		for (var y = threadData.start; y < threadData.end; y++) {
			// Each output row blends source rows yFloor and yFloor+1: first across x within each
			// row, then between the rows by the fractional part of y*ratioY.
			int yFloor = (int)Mathf.Floor(y * ratioY);
			var y1 = yFloor * texWidth;
			var y2 = (yFloor+1) * texWidth;
			var yw = y * newTexWidth;
			
			for (var x = 0; x < newTexWidth; x++) {
				int xFloor = (int)Mathf.Floor(x * ratioX);
				var xLerp = x * ratioX-xFloor;
				newColors[yw + x] = ColorLerpUnclamped(ColorLerpUnclamped(texColors[y1 + xFloor], texColors[y1 + xFloor+1], xLerp),
				                                       ColorLerpUnclamped(texColors[y2 + xFloor], texColors[y2 + xFloor+1], xLerp),
				                                       y*ratioY-yFloor);
			}
		}
		
		// The counter update is guarded because slices finish on different threads.
		mutex.WaitOne();
		finishCount++;
		mutex.ReleaseMutex();
	}
	
	public void PointScale (System.Object obj) {
		ThreadData threadData = (ThreadData) obj;
		for (var y = threadData.start; y < threadData.end; y++) {
			// Row and column are truncated rather than rounded, so each output pixel takes the
			// source pixel at or below its scaled position.
			var thisY = (int)(ratioY * y) * texWidth;
			var yw = y * newTexWidth;
			for (var x = 0; x < newTexWidth; x++) {
				newColors[yw + x] = texColors[(int)(thisY + ratioX*x)];
			}
		}
		
		mutex.WaitOne();
		finishCount++;
		mutex.ReleaseMutex();
	}
	
	/// <summary>
	/// The weight is not clamped, so values outside 0 to 1 extrapolate past c1 or c2.
	/// </summary>
	private Color ColorLerpUnclamped(Color c1, Color c2, float value) {
		return new Color (c1.r + (c2.r - c1.r)*value, 
		                  c1.g + (c2.g - c1.g)*value, 
		                  c1.b + (c2.b - c1.b)*value, 
		                  c1.a + (c2.a - c1.a)*value);
	}

	public Texture2D RotateImage (Texture2D originTexture, int angle) {
		Texture2D newTexture = new Texture2D (originTexture.width, originTexture.height);
		Color32[] newTextureColors = newTexture.GetPixels32();
		Color32[] originColors = originTexture.GetPixels32();
		int width = originTexture.width;
		int height = originTexture.height;
		int widthX = 0;
		int heightY = 0;

		// The angle is given in degrees and converted to radians here. The output keeps the input
		// size, so the offsets in the copy below are zero and rotatedColors is copied straight
		// through.
		Color32[] rotatedColors = rotateSquare(originColors, Mathf.Deg2Rad * angle, originTexture);
		for (int i = 0; i < height; i++) {
			for (int j=0; j < width; j++) {
				newTextureColors [newTexture.width / 2 - width / 2 + widthX + j + 
					newTexture.width * (newTexture.height / 2 - height / 2 + i + heightY)] = 
					rotatedColors [j + i * width];
			}
		}
		newTexture.SetPixels32(newTextureColors);
		newTexture.Apply();

		return newTexture;
	}

	Color32[] rotateSquare(Color32[] sourceColors, float phi, Texture2D originTexture) {
		int x, y, i, j;
		double sn = Mathf.Sin(phi);
		double cs = Mathf.Cos(phi);

		Color32[] rotatedColors = originTexture.GetPixels32();
		int width = originTexture.width;
		int height = originTexture.height;
		int x0 = width / 2;
		int y0 = height / 2;

		for(j = 0; j < height; j++) {
			for(i = 0; i < width; i++) {
				// Each destination pixel starts transparent and is filled only if its
				// inverse-rotated position lands inside the source, so corners rotated in from
				// outside stay transparent.
				rotatedColors[j * width + i] = new Color32(0, 0, 0, 0);

				// Maps destination (i, j) back to the source around the centre (x0, y0). With
				// angle 0, sn is 0 and cs is 1, so x = i and y = j.
				x = (int)(cs * (i - x0) + sn * (j - y0) + x0);
				y = (int)(-sn * (i - x0) + cs * (j - y0) + y0);
				if((x > -1) && (x < width) && (y > -1) && (y < height)) {
					rotatedColors[j * width + i] = sourceColors[y * width + x];
				}
			}
		}

		return rotatedColors;
	}

		
	/// <summary>
	/// A half-open row range [start, end) handed to BilinearScale or PointScale.
	/// </summary>
	public class ThreadData {
		public int start;
		public int end;
		public ThreadData (int s, int e) {
			start = s;
			end = e;
		}
	}

	#endregion
}
