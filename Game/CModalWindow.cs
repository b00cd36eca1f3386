/// <summary>
/// Names each window that GameManager.IsModal can be asked about, such as Share.
/// </summary>
public enum CModalWindow {
	Game,
	Shop,
	Rate,
	Share,
	GameOver
}
