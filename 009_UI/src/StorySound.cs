/*
 * Serializable pair linking a sound id to an AudioClip, for lists edited in the Inspector.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class StorySound
{
	public int soundId;
	public AudioClip sound;
}
