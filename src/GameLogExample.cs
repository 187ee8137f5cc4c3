using UnityEngine;

//This class is an example of how to add data to the log file.

public class GameLogExample : MonoBehaviour
{
    //Reference to the log file itself.
    public GameLog gameLog;

    //Height and width of the example GUI objects.
    private float height = 25f;
    /// <summary>
    /// Width and height also place the buttons. Each is centred by subtracting half its size, and
    /// the second button moves down by one height so the two stack without overlapping. For
    /// example, on an 800x600 screen, Add To Log sits at x 350, y 287.5 and Add To Debug at y
    /// 312.5.
    /// </summary>
    private float width = 100f;

    //Called on start.
    void Start()
    {

    }

    //Called every frame.
    void Update()
    {
    }

    //Called every frame to draw to the screen.
    //We are using this to draw the example GUI.
    void OnGUI()
    {
        //This label displays an example of what the user should do to display the event log.
        GUI.Label(
                new Rect(
                    Screen.width * 0.5f - 150.0f + 25.0f, 
                    25.0f, 
                    300.0f, 
                    height),
                "Press " + gameLog.controls.logKey.ToString() + " to activate the Game Log window.");

        //Add to Log button.
        if (GUI.Button(
                new Rect(
                    Screen.width * 0.5f - width * 0.5f,
                    Screen.height * 0.5f - height * 0.5f,
                    width,
                    height), 
                "Add To Log"))
        {
            //When the button is pressed, cause an event to occur.
            //This event will appear in the log file.
            GameLog.AddToLog("This is an event being written to the event log.", GameLog.LogLevel.Log);
        }

        //Add To Debug button.
        if (GUI.Button(
                new Rect(
                    Screen.width * 0.5f - width * 0.5f,
                    Screen.height * 0.5f - height * 0.5f + height,
                    width,
                    height),
                "Add To Debug"))
        {
            //When this button is pressed, cause an event to occur.
            //This event will appear in the console log file.
            Debug.LogError("This is an error being written to the Debug log.");
        }
    }

}
