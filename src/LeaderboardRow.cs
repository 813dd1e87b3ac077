/*
 * Holds the label, background and anchor references of one leaderboard row. SetRowValues writes
 * the rank, name and score text and stores an id. The other members only expose references set in
 * the inspector.
 */
using UnityEngine;

public class LeaderboardRow : MonoBehaviour 
{
	public UILabel rankLabel;
	public UILabel nameLabel;
	public UILabel scoreLabel;
	
	public UIWidget anchorWidget;

	public UISprite playerBg;
	public Color playerColor;
	public GameObject extraBg;

	private string id;

	private Transform myTransform;
	
	private void Awake()
	{
		// Cached in Awake, so MyTransform is null until the object has woken.
		myTransform = transform;
	}

	public void SetRowValues(string rank, string name, string score, string id)
	{
		this.rankLabel.text = rank;
		this.nameLabel.text = name;
		this.scoreLabel.text = score;
		this.id = id;
	}

	public Transform MyTransform { get {return myTransform;} }
	public UIWidget AnchorWidget { get {return anchorWidget;} }
	public UISprite PlayerBg { get {return playerBg;} }
	public Color PlayerColor { get {return playerColor;} }
	public GameObject ExtraBg { get {return extraBg;} }
}
