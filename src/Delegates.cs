/// <summary>
/// Callback signatures for an item click by index and a move start with a speed.
/// </summary>
public delegate void OnItemClick(int index);

public delegate void StartMoveDelegate(float speed);
