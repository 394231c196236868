// Stand-in for the few of PlayMaker's own actions (HutongGames.PlayMaker.Actions, PlayMaker
// plug-in) that the tree's monster machines use: Float Compare (sends equal / lessThan /
// greaterThan by comparing two floats) and Send Message (calls a method by name on the owner or
// another GameObject, as MonsterControl's death path is called). A view declares them in an FSM's
// states (see PlayMakerFSM).
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FunctionCall
    {
        public string FunctionName = "";
    }
}

namespace HutongGames.PlayMaker.Actions
{
    public class FloatCompare : FsmStateAction
    {
        public FsmFloat float1;
        public FsmFloat float2;
        public FsmFloat tolerance;
        public FsmEvent equal;
        public FsmEvent lessThan;
        public FsmEvent greaterThan;
        public bool everyFrame;

        public override void OnEnter()
        {
            DoCompare();
            if (!everyFrame) Finish();
        }

        public override void OnUpdate() { DoCompare(); }

        void DoCompare()
        {
            if (Mathf.Abs(float1.Value - float2.Value) <= tolerance.Value) Fsm.Event(equal);
            else if (float1.Value < float2.Value) Fsm.Event(lessThan);
            else Fsm.Event(greaterThan);
        }
    }

    public class SendMessage : FsmStateAction
    {
        public enum MessageType { SendMessage, SendMessageUpwards }

        public FsmOwnerDefault gameObject;
        public MessageType delivery;
        public SendMessageOptions options = SendMessageOptions.DontRequireReceiver;
        public FunctionCall functionCall;

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go != null && functionCall != null)
            {
                if (delivery == MessageType.SendMessageUpwards) go.SendMessageUpwards(functionCall.FunctionName, options);
                else go.SendMessage(functionCall.FunctionName, options);
            }
            Finish();
        }
    }
}
