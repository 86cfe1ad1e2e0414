using UnityEngine;

/// <summary>
/// A panel of the game's UI that can be shown and hidden.
/// </summary>
public interface IGameUIPanel
{
    Transform Panel { get; }

    void Show();

    void Hide();
}
