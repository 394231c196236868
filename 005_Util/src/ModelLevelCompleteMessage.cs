/*
 * Tracks one level's progress and round-trips it through a comma-separated text form. ToString
 * writes "id,flag,stars,score" and the string constructor reads that form back, so the two must
 * keep the same field order. CompareTo orders records by level id for sorting.
 */
using System;

public class ModelLevelCompleteMessage : IComparable
{
	private int _levelID;
	private bool _canChallenge;
	private int _starNum;
	private int _bestScore;
    public ModelLevelCompleteMessage(int id, bool canChallenge)
	{
		_levelID = id;
		_canChallenge = canChallenge;
	}

	public int CompareTo (object obj)
	{
		ModelLevelCompleteMessage o = obj as ModelLevelCompleteMessage;
		// Null, or any object of another type, gets an ArgumentException rather than a sort
		// position.
		if (o == null)
			throw new ArgumentException ();
		else
			return _levelID.CompareTo (o.LevelID);

	}
	
	public string ToString() {
		int temp;
		// Stored as 1 or 0 so the parser below can read it back.
		temp = _canChallenge ? 1 : 0;
		return _levelID + "," + temp + "," + _starNum + "," + _bestScore;
	}
	
	public string showMessage () {
		return "关卡ID：" + _levelID + "\t是否开启：" + _canChallenge + "\t已获得星星数：" + _starNum + "\t最好成绩：" + _bestScore;
	}
	
	public ModelLevelCompleteMessage (string message) {
		// Needs at least four fields: "5,1,3,1200" gives level 5, open, 3 stars, best 1200. Fewer
		// fields throw IndexOutOfRangeException, and non-numeric ones throw FormatException.
		string[] s = message.Split (',');
		_levelID = int.Parse (s [0]);
		// Only the exact text "1" counts as open; any other value reads as false.
		_canChallenge = s [1] == "1" ? true : false;
		_starNum = int.Parse (s [2]);
		_bestScore = int.Parse (s [3]);
		showMessage ();
	}
	
	public int LevelID {
		get {
			return _levelID;
		}
		set {
			_levelID = value;
		}
	}

	public bool CanChallenge {
		get {
			return _canChallenge;
		}
		set {
			_canChallenge = value;
		}
	}

	public int StarNum {
		get {
			return _starNum;
		}
		set {
			_starNum = value;
		}
	}

	public int BestScore {
		get {
			return _bestScore;
		}
		set {
			_bestScore = value;
		}
	}
}
