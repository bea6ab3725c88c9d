/// <summary>
/// Run when an alert's OK/Yes or Cancel/No button is tapped.
/// </summary>
public delegate void AlertCallBack();
