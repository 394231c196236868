/*
 * Carries a character acceleration toggle, optionally with the controller, duration, camera
 * recorder and speed-up flag, under the Name constant passed to GameEvent.
 */
using UnityEngine;

public class CharacterAccEvent : GameEvent
{

    public const string Name = "CHARACTER_ACC_EVT";

    public CharacterAccEvent(bool isAcc, CharacterControl characterCtrl, float accTime, CameraParameterRecorder recorder, bool speedUp) : 
        base(Name)
    {
        this.isAcc = isAcc;
        this.characterCtrl = characterCtrl;
        this.accTime = accTime;
        this.recorder = recorder;
        this.speedUp = speedUp;
    }

    /// <summary>
    /// Flag-only form: characterCtrl is null, accTime stays 0, recorder stays null and speedUp
    /// stays false.
    /// </summary>
    public CharacterAccEvent(bool isAcc):base (Name){
        this.isAcc = isAcc;
        this.characterCtrl = null;
    }

    public bool isAcc;
    public CharacterControl characterCtrl;
    public float accTime;
    public CameraParameterRecorder recorder;
    public bool speedUp;
}
