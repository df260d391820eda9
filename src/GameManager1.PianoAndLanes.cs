/*
 * Keeps the background scrolling, plays piano notes and picks the lane for each falling box.
 * CreatNewBG places background tiles ahead of the ball as it moves forward in z. Note strings such
 * as "c4.e2" are split on '.', and stingtomusic maps each piece to a clip in one of the piano
 * lists. The pieces play either 0.3 s apart or all at once. Randomnotinit gives each ID a lane
 * from 1 to 5 by a weighted roll on platform config, and ReRandomnotinit adds lanes for IDs from
 * LastMaxID on. CreatBox reads the lane for the current ID, tweens a box down that lane and
 * advances ID.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;
using System.Collections.Generic;
using PTAudioFoundation;
public partial class GameManager1 : Singleton<GameManager1> {

	//-----------------------复用背景数据(BG)
	void CreatNewBG()
	{

		if (IsStart && !IsFail)
		{
			if (BGNextZ < BallTransform.transform.position.z + StartZ)
			{
				BGCount++;
			}
			//覆用当前实例化物体位置超出固定值
			if (BGPreFabNextZ < (BallTransform.transform.position.z + StartZ))
			{

				// Tiles cycle through BGPosition (x, y, length) by count, so the list order sets the
				// layout order; each tile starts where the last one ended.
				Vector3 BGTile = BGPosition[BGPrefabCount % BGPosition.Count];
				// At most one tile is spawned per call, so if the ball jumps far ahead the tiles
				// catch up over several calls.
				GameObject NewBG = BGPerFab[0].Spawn(BGPool, new Vector3(BGTile.x, BGTile.y, BGPreFabNextZ));
				NewBG.name = "BG" + SpawnID;
				//下一个实例化物体位置=本次实例化物体位置+预制体长度
				BGPreFabNextZ += BGTile.z;
				
				BGPrefabCount++;


			}
		}

	}



	/// <summary>
	/// Splits on '.' and plays one piece every 0.3 s, so "c1.e2.g" takes three steps. A string with
	/// no '.' plays as a single note.
	/// </summary>
	public IEnumerator PlaysoundlistK(string note)
	{

		int notenumber = note.Split('.').Length;
		string[] notelist =  note.Split('.');
		for (int i = 0; i < notenumber; i++)
		{
			stingtomusic(notelist[i]);
			yield return new WaitForSeconds(0.3f);
		}
	}
	public void PlaysoundK(string note)
	{
		StartCoroutine(PlaysoundlistK(note));
	}
	/// <summary>
	/// Plays every piece in the same frame, so the notes sound together as a chord.
	/// </summary>
	public void PlaysoundL(string note)
	{
		int notenumber = note.Split('.').Length;
		string[] notelist = note.Split('.');
		for (int i = 0; i < notenumber; i++)
		{
			stingtomusic(notelist[i]);
		}
	}
	public void StingToAudioCenter(string note)
	{

		AudioCenter.playSound(AudioCenterDictionary[note]);
	}
	public void PlaysoundlistM()
	{
		sound.PlayOneShot(pianolistM[0]);

	}
	/// <summary>
	/// A two-character note picks a list by letter and an index by digit, so "c4" plays
	/// pianolistC[4]. A lone letter plays index 0. Any other length or letter plays nothing. A
	/// second character that isn't a digit makes int.Parse throw a FormatException.
	/// </summary>
	public void stingtomusic(string note)
	{
		if (note.Length == 2)
		{
			if (note.Substring(0, 1) == "a")
			{
				gameObject.GetComponent<AudioSource>().PlayOneShot(this.pianolistA[int.Parse(note.Substring(1, 1))]);
			}

			if (note.Substring(0, 1) == "b")
			{
				gameObject.GetComponent<AudioSource>().PlayOneShot(this.pianolistB[int.Parse(note.Substring(1, 1))]);
			}

			if (note.Substring(0, 1) == "c")
			{
				gameObject.GetComponent<AudioSource>().PlayOneShot(this.pianolistC[int.Parse(note.Substring(1, 1))]);
			}

			if (note.Substring(0, 1) == "d")
			{
				gameObject.GetComponent<AudioSource>().PlayOneShot(this.pianolistD[int.Parse(note.Substring(1, 1))]);
			}

			if (note.Substring(0, 1) == "e")
			{
				gameObject.GetComponent<AudioSource>().PlayOneShot(this.pianolistE[int.Parse(note.Substring(1, 1))]);
			}

			if (note.Substring(0, 1) == "f")
			{
				gameObject.GetComponent<AudioSource>().PlayOneShot(this.pianolistF[int.Parse(note.Substring(1, 1))]);
			}
			if (note.Substring(0, 1) == "g")
			{
				gameObject.GetComponent<AudioSource>().PlayOneShot(this.pianolistG[int.Parse(note.Substring(1, 1))]);
			}


		}
		else
		{
			if (note.Length == 1)
			{
				if (note == "a")
				{
					gameObject.GetComponent<AudioSource>().PlayOneShot(this.pianolistA[0]);
				}

				if (note == "b")
				{
					gameObject.GetComponent<AudioSource>().PlayOneShot(this.pianolistB[0]);
				}

				if (note == "c")
				{
					gameObject.GetComponent<AudioSource>().PlayOneShot(this.pianolistC[0]);
				}

				if (note == "d")
				{
					gameObject.GetComponent<AudioSource>().PlayOneShot(this.pianolistD[0]);
				}

				if (note == "e")
				{
					gameObject.GetComponent<AudioSource>().PlayOneShot(this.pianolistE[0]);
				}

				if (note == "f")
				{
					gameObject.GetComponent<AudioSource>().PlayOneShot(this.pianolistF[0]);
				}
				if (note == "g")
				{
					gameObject.GetComponent<AudioSource>().PlayOneShot(this.pianolistG[0]);
				}

			}

		}

	}

	
	public void Randomnotinit()
	{
		

		// ID 0 always starts in lane 3. RandomnotePos[0] is set to match at the end.
		RandomnotePoesDic.Add(0, 3);
		int plateindex = 0;
		int currentindex = 3;
		for (int i = 1; i < MaxID; i++)
		{
			// The scan starts at entry 1. An ID that falls in no entry's range keeps the previous
			// plateindex, which starts at 0.
			for (int j = 1; j < Singleton<DataManager>.Instance.PlatformwayList.PlatformwayDict.Count; j++)
			{
				if (i >= (Singleton<DataManager>.Instance.PlatformwayList.PlatformwayDict[j].platformMin - 1) && i <= (Singleton<DataManager>.Instance.PlatformwayList.PlatformwayDict[j].platformMax - 1))
				{
					plateindex = j;
					break;
				}

			}


			float[] weightlist = new float[5];
			weightlist[0] = Singleton<DataManager>.Instance.PlatformwayList.PlatformwayDict[plateindex].wayWeight1;
			weightlist[1] = Singleton<DataManager>.Instance.PlatformwayList.PlatformwayDict[plateindex].wayWeight2;
			weightlist[2] = Singleton<DataManager>.Instance.PlatformwayList.PlatformwayDict[plateindex].wayWeight3;
			weightlist[3] = Singleton<DataManager>.Instance.PlatformwayList.PlatformwayDict[plateindex].wayWeight4;
			weightlist[4] = Singleton<DataManager>.Instance.PlatformwayList.PlatformwayDict[plateindex].wayWeight5;

			float totalWeight = 0.0f;
			for (int j = 0; j < weightlist.Length; j++)
			{
				totalWeight += weightlist[j];
			}

			for (int j = 0; j < weightlist.Length; j++)
			{
				if (weightlist[j] != 0.0f)
				{
					weightlist[j] = (weightlist[j] / totalWeight);
				}
			}


			// Turns the normalized weights into running totals and skips zero weights so their
			// lanes stay at 0 and never win. For example, 0,1,1,0,2 normalizes to 0,.25,.25,0,.5
			// and becomes 0,.25,.5,0,1.
			float runningTotal = 0.0f;
			for (int k = 0; k < weightlist.Length; k++)
			{
				if (k == 0)
				{
					runningTotal = weightlist[0];
				}
				else
				{
					if (weightlist[k] != 0.0f)
					{
						runningTotal = weightlist[k] + runningTotal;
						weightlist[k] = runningTotal;
					}

				}


			}

			// The int overload excludes its upper bound, so the roll runs from 0.01 to 0.99. With
			// the totals above, a roll of 0.3 first falls under .5 at index 2, which gives lane 3.
			int randno = UnityEngine.Random.Range(1, 100);
			float roll = (float)(randno * 0.01);

			for (int lane = 0; lane < weightlist.Length; lane++)
			{
				if (weightlist[lane] > roll)
				{
					currentindex = (lane + 1);
					RandomnotePoesDic.Add(i, currentindex);
					RandomnotePos[i] = currentindex;
					break;


				}


			}



		}
		RandomnotePos[0] = 3;

	}

	public void ReRandomnotinit()
	{
		int plateindex = 0;
		int currentindex = 3;



		for (int i = LastMaxID; i < MaxID; i++)
		{
			// IDs rise with i, so the search resumes from the last entry found instead of going
			// back to the start.
			for (int j = plateindex; j < Singleton<DataManager>.Instance.PlatformwayList.PlatformwayDict.Count; j++)
			{


				if (i <= (Singleton<DataManager>.Instance.PlatformwayList.PlatformwayDict[j].platformMax - 1))
				{
					plateindex = j;
					break;
				}

			}


			tempweightlist.Clear();
			tempweight[0] = Singleton<DataManager>.Instance.PlatformwayList.PlatformwayDict[plateindex].wayWeight1;
			tempweight[1] = Singleton<DataManager>.Instance.PlatformwayList.PlatformwayDict[plateindex].wayWeight2;
			tempweight[2] = Singleton<DataManager>.Instance.PlatformwayList.PlatformwayDict[plateindex].wayWeight3;
			tempweight[3] = Singleton<DataManager>.Instance.PlatformwayList.PlatformwayDict[plateindex].wayWeight4;
			tempweight[4] = Singleton<DataManager>.Instance.PlatformwayList.PlatformwayDict[plateindex].wayWeight5;
			// Uses the weights only as zero or nonzero. With 0,3,0,1,0, lanes 2 and 4 are equally
			// likely.
			for (int lane = 0; lane < tempweight.Length; lane++)
			{
				if (tempweight[lane] != 0.0f)
				{
					tempweightlist.Add(lane);
				}

			}
			currentindex = UnityEngine.Random.Range(0, tempweightlist.Count);


			// Writes only to RandomnotePoesDic, not to RandomnotePos.
			RandomnotePoesDic.Add(i, (tempweightlist[currentindex] + 1));
		}


	}
	/// <summary>
	/// Launches the box for the current ID and advances ID; lane values outside 1..5 fall back to
	/// lane 1.
	/// </summary>
	public void CreatBox()
	{
		switch (RandomnotePos[ID])
		{
			case 1:
				CreatBoxTween(1);
				break;
			case 2:
				CreatBoxTween(2);
				break;
			case 3:
				CreatBoxTween(3);
				break;
			case 4:
				CreatBoxTween(4);
				break;
			case 5:
				CreatBoxTween(5);
				break;
			default:
				CreatBoxTween(1);
				break;
		}
		// ID is advanced after the tween, so CreatBoxTween names and tags the box with the ID it
		// was created for.
		ID++;
	}

	void CreatBoxTween(int i)
	{
		// Lane numbers are 1-based and index the start and end transform lists at i - 1.
		GameObject NewBox = BallPanel.Spawn(StartTransformList[i - 1]);
		// Spawned objects may be reused, so the click and pause flags are cleared before the box
		// moves.
		NewBox.GetComponent<BOXFallDown>().IsClick = false;
		NewBox.GetComponent<BOXFallDown>().IsPause = false;
		NewBox.name = ID.ToString();
		// The box moves at constant speed over DurationZ, then CheckBox receives this same box
		// through the closure.
		NewBox.transform.DOMove(EndTransformList[i - 1].position, DurationZ).SetEase(Ease.Linear).OnComplete(() => CheckBox(NewBox));
		NewBox.GetComponent<BOXFallDown>().Id = ID;

		// BoxList stores the lane number, not the box object.
		BoxList.Add(i);
	}





	public void PlaySound()
	{
		 Singleton<AudioManager>.Instance.PlayBeat();
	}




}
