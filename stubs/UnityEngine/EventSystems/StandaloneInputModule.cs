// Stand-in for UnityEngine.EventSystems.StandaloneInputModule: real for navigation, it reads the Input Manager's axes and
// buttons each frame and sends move events (first press at once, a held direction again after repeatDelay, then
// inputActionsPerSecond times a second) and submit events to the EventSystem's selected object. No pointer input.
namespace UnityEngine.EventSystems
{
    public class StandaloneInputModule : BaseInputModule
    {
        const string horizontalAxis = "Horizontal";
        const string verticalAxis = "Vertical";
        const string submitButton = "Submit";
        const float inputActionsPerSecond = 10f;
        const float repeatDelay = 0.5f;

        Vector2 lastMove;
        int consecutiveMoves;
        float lastMoveTime;

        public override void Process()
        {
            GameObject selected = eventSystem.currentSelectedGameObject;
            if (selected == null) return;
            if (!SendMove(selected) && Input.GetButtonDown(submitButton))
                ExecuteEvents.Execute(selected, GetBaseEventData(), ExecuteEvents.submitHandler);
        }

        bool SendMove(GameObject selected)
        {
            Vector2 move = new Vector2(Input.GetAxisRaw(horizontalAxis), Input.GetAxisRaw(verticalAxis));
            if (move == Vector2.zero)
            {
                consecutiveMoves = 0;
                return false;
            }
            bool sameDirection = move.x * lastMove.x + move.y * lastMove.y > 0f;
            bool pressed = Input.GetButtonDown(horizontalAxis) || Input.GetButtonDown(verticalAxis);
            float wait = sameDirection && consecutiveMoves == 1 ? repeatDelay : 1f / inputActionsPerSecond;
            if (!pressed && Time.unscaledTime <= lastMoveTime + wait) return false;

            AxisEventData data = new AxisEventData(eventSystem);
            if (Mathf.Abs(move.x) >= Mathf.Abs(move.y)) data.moveDir = move.x > 0f ? MoveDirection.Right : MoveDirection.Left;
            else data.moveDir = move.y > 0f ? MoveDirection.Up : MoveDirection.Down;
            ExecuteEvents.Execute(selected, data, ExecuteEvents.moveHandler);
            consecutiveMoves = sameDirection ? consecutiveMoves + 1 : 1;
            lastMoveTime = Time.unscaledTime;
            lastMove = move;
            return true;
        }
    }
}
