/*
 * Plays a paneled comic intro. Each entry of part is a panel that is activated in turn, and
 * changeText fills Label with the caption lines for the current part index. comicContinue steps
 * through the lines, then the parts, and finally loads the Loading scene with the running level's
 * scene id; comicSkin jumps there at once. Update slides whole panel groups off screen once enough
 * parts have been shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class comicController : MonoBehaviour
{
	/// <summary>
	/// Indexes both part and the cases of changeText; it starts at 0.
	/// </summary>
	private int partIndex;
	private int lineIndex;
	public List<GameObject> part;
	public GameObject LabelGO;
	public GameObject Part01to06;
	public GameObject Part07to11;
	public GameObject Part12to14;
	private List<string> Label = new List<string>();
	private DataManageSystem dataManage;
	private void Start()
	{
		this.dataManage = GlobalManager.dataManageSystemScript;
		GlobalManager.audio_listenerScript.stopBGM();
		this.changeText();
		// changeText must run first, because Label is empty until then and indexing it would
		// throw.
		this.LabelGO.GetComponent<UILabel>().text = this.Label[this.lineIndex];
	}
	private void Update()
	{
		// Lerp with a factor of 10*deltaTime eases the group toward its off-screen target each
		// frame; at 60 fps it closes about a sixth of the remaining gap per frame.
		if (this.partIndex >= 6)
		{
			this.Part01to06.transform.localPosition = Vector3.Lerp(this.Part01to06.transform.localPosition, new Vector3(-1280f, 800f, 0f), 10f * Time.deltaTime);
		}
		if (this.partIndex >= 11)
		{
			this.Part07to11.transform.localPosition = Vector3.Lerp(this.Part07to11.transform.localPosition, new Vector3(1280f, 800f, 0f), 10f * Time.deltaTime);
		}
	}
	public void comicContinue()
	{
		// The last line of this part has been shown, so the code either advances to the next part
		// or leaves the comic.
		if (this.lineIndex >= this.Label.Count - 1)
		{
			if (this.partIndex >= this.part.Count - 1)
			{
				GlobalManager.LastSceneName = Application.loadedLevelName;
				GlobalManager.loadName = LevelRunning.SceneID.ToString();
				Application.LoadLevel("Loading");
			}
			else
			{
				this.partIndex++;
				this.part[this.partIndex].SetActive(true);
				this.changeText();
				this.lineIndex = 0;
				this.LabelGO.GetComponent<UILabel>().text = this.Label[this.lineIndex];
			}
		}
		else
		{
			this.lineIndex++;
			this.LabelGO.GetComponent<UILabel>().text = this.Label[this.lineIndex];
		}
	}
	public void comicSkin()
	{
		// This path skips the rest of the comic without setting LastSceneName, unlike the finished
		// path in comicContinue.
		GlobalManager.loadName = LevelRunning.SceneID.ToString();
		Application.LoadLevel("Loading");
	}
	private void changeText()
	{
		// A partIndex past 13 matches no case, so Label keeps the previous part's lines.
		switch (this.partIndex)
		{
		case 0:
			this.Label.Clear();
			this.Label.Add("故事的主人公是一个纯种屌丝青年");
			break;
		case 1:
			this.Label.Clear();
			this.Label.Add("一日他走在路上，远处传来呼救声");
			break;
		case 2:
			this.Label.Clear();
			this.Label.Add("此刻两个怪物欲对一名女汉子图谋不轨");
			break;
		case 3:
			this.Label.Clear();
			// A single empty entry gives a panel with no caption that still takes one continue.
			this.Label.Add(string.Empty);
			break;
		case 4:
			this.Label.Clear();
			this.Label.Add("虽然主角心里很害怕");
			this.Label.Add("但是屌丝自带的装B模式却驱使他勇敢的站了出来");
			break;
		case 5:
			this.Label.Clear();
			this.Label.Add(string.Empty);
			break;
		case 6:
			this.Label.Clear();
			this.Label.Add("正当主角感到菊花不保时");
			break;
		case 7:
			this.Label.Clear();
			this.Label.Add(string.Empty);
			break;
		case 8:
			this.Label.Clear();
			this.Label.Add("一把巨剑从天而降！");
			break;
		case 9:
			this.Label.Clear();
			this.Label.Add("剩下的喽啰仓皇逃命");
			break;
		case 10:
			this.Label.Clear();
			this.Label.Add("误打误撞的主人公由屌丝逆袭变成了村子里的英雄");
			break;
		case 11:
			this.Label.Clear();
			this.Label.Add("逃跑的喽啰向老大哭诉");
			this.Label.Add("称欲抓如花送于老大却遭主角阻挠");
			this.Label.Add("赔了如花又折基友");
			break;
		case 12:
			this.Label.Clear();
			this.Label.Add("老大痛失如花，愤怒无比");
			break;
		case 13:
			this.Label.Clear();
			this.Label.Add("一场充满爱恨情愁的故事开始了…");
			break;
		}
	}
}
