/*
 * Makes the camera follow the player's x between two walls and shake on request. Start takes the
 * hero from GlobalManager and computes the clamp bounds once through CalculateBoundary. Shake
 * stores an offset and a duration, Update turns them into a per-frame offset, and FocusOnHero adds
 * that offset to the clamped follow position every frame.
 */
using UnityEngine;

public class GameCameraController : MonoBehaviour
{
		private GameObject myHero;
		private bool cameraFocusOnHero;
		public Texture2D fadeTexture;
		private int drawDepth = -1000;
		private float fadeSpeed = 2.0f;
		private float alpha = 1.0f;
		private int fadeDir = -1;
		private bool glint;

		public GameObject wallLeft;//左边的墙体
		public GameObject wallRight;//右边的墙体
		private int wallLeftWidth;//左边墙体的宽度
		private int wallRightWidth;//右边墙体的宽度
		private int screenWidth;//屏幕宽度
		private int halfScreenWidth;//屏幕宽度的一半
		private int leftBoundary;//左边界
		private int rightBoundary;//右边界

		public bool CameraFocusOnHero {
				get{ return cameraFocusOnHero;}
				set{cameraFocusOnHero=value;}
		}	

		/// <summary>
		/// Static, so every instance of this controller shares the shake window and the shaking
		/// flag.
		/// </summary>
		private static float shakeDelyTime = 0;
		private static bool cameraShakeing;
		private float delyTime;
		private float shakeTime;
		private int x;
		private int	y;
		private int shakeX;
		private int shakeY;
		private bool whitGlint;
		#region 摄像机震动动态属性
		public bool CameraShakeing {

				get {
						return cameraShakeing;
				}	
				set {
						cameraShakeing = value;
				}	
		}

		#endregion

		#region 开始调用 摄像机的一些初识属性
		void Start ()
		{
				myHero = GlobalManager.playerGO;


				cameraFocusOnHero = true;
				shakeDelyTime = 0.15f;
				delyTime = 0;
				shakeTime = 0;
				shakeX = 0; 
				shakeY = 0;
				x = 0; 
				y = 0;
				CalculateBoundary ();
		}
		#endregion

		#region 开局始每帧调用 摄像机追踪游戏主角 调用 追踪主角方法
		void Update ()
		{
				//控制摄像机的震屏
				if (shakeTime > 0) {
						shakeTime -= Time.deltaTime;
				}

				if (shakeDelyTime > 0 && cameraShakeing) {
						x = shakeX;
						y = shakeY;
						shakeDelyTime -= Time.deltaTime;	
				}
		
				// Once the 0.15 s window ends, zeroes the offset and leaves the shaking state so
				// that Shake accepts new requests.
				if (shakeDelyTime <= 0 && cameraShakeing) {
						x = 0; 
						y = 0;
						FocusOnHero ();
						cameraShakeing = false;	
				}
				
				if (!cameraShakeing) {
						x = 0;
						y = 0;
						delyTime =  delyTime + Time.deltaTime;
				}
		
				// After the window, the offset comes back for a single frame every 0.05 s while
				// shakeTime lasts, because the branch above zeroes it each frame; a glint request
				// also resets alpha to 1.
				if (delyTime >= 0.05f && shakeTime > 0) {
						x = shakeX;
						y = shakeY;
						delyTime = 0;
			
						if (whitGlint == true) {
								glint = true;
								alpha = 1;
						}	
				}	
		
				FocusOnHero ();

		}
		#endregion

		#region 计算左右边界
		public void CalculateBoundary ()
		{
				wallLeftWidth = (int)wallLeft.GetComponent<BoxCollider> ().extents.x;
				wallRightWidth = (int)wallRight.GetComponent<BoxCollider> ().extents.x;
				screenWidth = (int)GetComponent<tk2dCamera> ().forceResolution.x;
				halfScreenWidth = screenWidth / 2;
				// Extents are half sizes: a left wall at x 0 with extents 50 and a forced width of
				// 1280 gives leftBoundary 0 + 640 + 50 = 690. All values are truncated to int.
				leftBoundary = (int)wallLeft.transform.position.x + halfScreenWidth + wallLeftWidth;
				rightBoundary = (int)wallRight.transform.position.x - halfScreenWidth - wallRightWidth;
		}
		#endregion

		#region 摄像机追踪方法FocusOnHero  
		public void FocusOnHero ()
		{//追踪主角算法
						// Camera x is the hero's x minus half the width, clamped at the bounds:
						// with leftBoundary 690, a hero at 500 puts the camera at 690 - 640 = 50.
						if (myHero.transform.position.x >= leftBoundary && myHero.transform.position.x <= rightBoundary) {
								transform.position = new Vector3 (myHero.transform.position.x - halfScreenWidth, 0, 0) + new Vector3 (x, y, 0);
						} else if (myHero.transform.position.x < leftBoundary) {
								transform.position = new Vector3 (leftBoundary - halfScreenWidth, 0, 0) + new Vector3 (x, y, 0);
						} else if (myHero.transform.position.x > rightBoundary) {
								transform.position = new Vector3 (rightBoundary - halfScreenWidth, 0, 0) + new Vector3 (x, y, 0);
						}
		}
		#endregion
	
		#region 摄像机 震屏startShake  传入震动您所需要的值  白光闪 和 时间
		public void Shake (int x, int y, float time, bool whitGlint = false)
		{
			
				if (cameraShakeing == false) {
						shakeTime = time;
						shakeDelyTime = 0.15f;
						this.whitGlint = whitGlint;
			
						// A horizontal offset is mirrored when the player faces left.
						if (GlobalManager.playerScript.FaceDir == Size.Left) {
								x = x * -1;
						}
			
						shakeX = x;
						shakeY = y;
						cameraShakeing = true;	
				
						
				}
		
		
		
		}
		#endregion 

}
