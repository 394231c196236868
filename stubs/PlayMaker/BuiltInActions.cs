// Stand-in for the few of PlayMaker's own actions (HutongGames.PlayMaker.Actions, PlayMaker
// plug-in) that the tree's monster machines use: Float Compare (sends equal / lessThan /
// greaterThan by comparing two floats), Send Message (calls a method by name on the owner or
// another GameObject, as MonsterControl's death path is called, with its one parameter if any),
// Get Position (into a Vector3 variable) and Next Frame Event. A view declares them in an FSM's
// states (see PlayMakerFSM).
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FunctionCall
    {
        public string FunctionName = "";
        // the one parameter sent with the message: "None", "int", "float", "string" or "Vector3"
        public string ParameterType = "None";
        public FsmInt IntParameter;
        public FsmFloat FloatParameter;
        public FsmString StringParameter;
        public FsmVector3 Vector3Parameter;

        // the parameter's value; a named one is the FSM's variable of that name
        internal object ParameterIn(FsmVariables variables)
        {
            switch (ParameterType)
            {
                case "int": return ((FsmInt)Bound(variables, IntParameter)).Value;
                case "float": return ((FsmFloat)Bound(variables, FloatParameter)).Value;
                case "string": return ((FsmString)Bound(variables, StringParameter)).Value;
                case "Vector3": return ((FsmVector3)Bound(variables, Vector3Parameter)).Value;
                default: return null;
            }
        }

        static NamedVariable Bound(FsmVariables variables, NamedVariable v)
        {
            return string.IsNullOrEmpty(v.Name) ? v : (variables.Find(v.Name, v.GetType()) ?? v);
        }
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
                if (delivery == MessageType.SendMessageUpwards) go.SendMessageUpwards(functionCall.FunctionName, functionCall.ParameterIn(Fsm.Variables), options);
                else go.SendMessage(functionCall.FunctionName, functionCall.ParameterIn(Fsm.Variables), options);
            }
            Finish();
        }
    }

    // Get Position: stores the GameObject's world (or local) position in a Vector3 variable
    public class GetPosition : FsmStateAction
    {
        public FsmOwnerDefault gameObject;
        public FsmVector3 vector;
        public Space space = Space.World;
        public bool everyFrame;

        public override void OnEnter()
        {
            DoGet();
            if (!everyFrame) Finish();
        }

        public override void OnUpdate() { DoGet(); }

        void DoGet()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go != null) vector.Value = space == Space.World ? go.transform.position : go.transform.localPosition;
        }
    }

    // Next Frame Event: sends the event on the next frame (a state that loops through it runs its
    // actions once a frame)
    public class NextFrameEvent : FsmStateAction
    {
        public FsmEvent sendEvent;

        public override void OnUpdate()
        {
            Finish();
            Fsm.Event(sendEvent);
        }
    }
}
