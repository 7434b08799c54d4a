/*
 * Start picks two captions by LevelRunning.LevelID (the victory lines for level 010, the invasion
 * lines for any other level), freezes time and shows the first. Each plotContinue advances Num,
 * and the tap after the last caption restores Constant.gameSpeed, so a game set to 2x resumes at
 * 2x.
 */
using UnityEngine;

/// <summary>
/// 剧情面板（GamePrefabs/PanelPlot 的子物体）：每张地图第一关开场时（LevelBuilder.BeginPlot）和第十关胜利后（LevelSummarize）显示。
/// 显示期间游戏暂停，点击继续（btnContinue 发送 plotContinue）逐句显示剧情；结束后第一关调用 LevelBuilder.afterPlot 开始战斗，然后删除面板。
/// </summary>
public class plotHelper : MonoBehaviour
{
		public  UILabel LabelPlot;

		string[] captions;
		int Num = 0;

		void Start ()
		{
				if (LevelRunning.LevelID == "010") {
						captions = new string[] {
								"首领被打倒了，\r\n它的手下四散而逃。",
								"村民们走出避难所，\r\n欢呼着英雄的名字。"
						};
				} else {
						captions = new string[] {
								"怪物的大军又来袭击村庄了！",
								"村民们都躲进了避难所，\r\n守住这里，击退它们！"
						};
				}
				Time.timeScale = 0;
				LabelPlot.text = captions [Num];
		}

		public void plotContinue ()
		{
				Num++;
				if (Num < captions.Length) {
						LabelPlot.text = captions [Num];
						return;
				}
				Time.timeScale = Constant.gameSpeed;
				if (LevelRunning.LevelID == "001") {
						GlobalManager.levelBuilderScript.afterPlot ();
				}
				// Destroys the parent, the whole panel, not just the object holding this
				// component.
				Destroy (transform.parent.gameObject);
		}
}
