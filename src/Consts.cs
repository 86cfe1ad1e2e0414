/*
 * Shared compile-time values: tag and trigger names, tile and brick sizes, timings, store and
 * leaderboard identifiers, and ad pacing. ConfigHelper takes its settings file name from
 * CONFIG_FILE. GameManager picks the leaderboard ID by platform and shows an ad after every
 * ADS_FREQUENCY-th round of a session unless no-ads was bought.
 */
using UnityEngine;

public class Consts 
{
    #region Game constants

    /// <summary>
    /// ConfigHelper builds its own Data folder path and does not read this value.
    /// </summary>
    public const string DATA_DIRECTORY = "Resources/Data";

    /// <summary>
    /// Read by ConfigHelper.GetConfigFilePath; renaming it leaves earlier saved configs unread.
    /// </summary>
    public const string CONFIG_FILE = "Config.xml";

    public const string Email = "support@mail.example";

    public const string COIN_TAG = "Doll"; 
    public const string OBSTACLE_TAG = "Obstacle";
    public const string OBSTACLE_EDGE_TAG = "Edge";  
    public const string BRICK_COLLIDER_TAG = "Brick";
    public const string TILE_COLLIDER_TAG = "Tile";
    public const string PATH_COLLIDER_TAG = "Path";
    public const float TILE_LENGTH_START = 200f;

    public const string TD_APP_ID = "YOUR_TD_APP_ID";
    public const string TD_CHANNEL_ID = "ixlator";
    public const float TILE_LENGTH_NORMAL = 200;

    /// <summary>
    /// GameManager.SubmitLevel passes this as the leaderboard category on Android and the next
    /// constant on iOS.
    /// </summary>
    public const string RANKBUTTON_TEXT_ANDROID = "YOUR_ANDROID_LEADERBOARD_ID";
    public const string RANKBUTTON_TEXT_IOS = "com.ixlator.temponuts.score";

    public const float TILE_LENGTH_NARROW = 10;
    public const float TILE_WIDTH_NORMAL = 16f;
    public const float TILE_WIDTH_NARROW = 4f;   
    public const float BRICK_WIDTH = 3f;
    public const float BRICK_LENGTH = 10;
    public const float BALL_FALL_TIME = 6f;
    public const float UI_FADE_TIME = 2f;

    /// <summary>
    /// Sentinel for "no position": each component is int.MinValue converted to float, -2147483648,
    /// so a real zero vector is never mistaken for it; compare against this value.
    /// </summary>
    public static readonly Vector3 VEC3_INVALID = new Vector3(int.MinValue, int.MinValue, int.MinValue);
    public static readonly Vector2 VEC2_INVALID = new Vector2(int.MinValue, int.MinValue);

    public const string TRIGGER_CLOSING = "closed";
    public const string TRIGGER_NORMAL = "Normal";
    public const string TRIGGER_SCORE = "Score";
    public const string TRIGGER_BALL_ENTRY = "show";

    public const int PRICE_LOTTERY = 100;
    public const string APP_PACKAGE = "com.ixlator.temponuts";
    public const string APP_NAME = "tempo-nuts";
    public const string APP_ID_IOS = "YOUR_IOS_APP_ID";
    public const string APP_ID_ANDROID = "YOUR_ANDROID_APP_ID";

    public const float WALL_SPEED = 5f;
    #endregion

    //Ads控制常量
    public const int ADS_FREQUENCY = 5;
    public const float ADS_VIDEO_RATE = 0.5f;
}
