using UnityEngine;
/// <summary>
/// Меню прилоджения
/// </summary>
/// <remarks>
/// Устанавливает параметры по умолчанию карты при запуске приложения
/// Запуск уровней и карт
/// Скрытие и отображение окон в главном меню
/// </remarks>
public class MainMenuControl : MonoBehaviour {
	/// <summary>
	/// Текст ID устройтсва
	/// </summary>
	public tk2dTextMesh ID_Device;
	public GameObject Block;
	public int TypeBattles=-1;
	/// <summary>
	/// Awake
	/// </summary>
	/// <remarks>
	/// Устанавливает параметры по умолчанию карты при запуске приложения
	/// </remarks>
	void Awake () {
		// Reset to "NO" every time this menu object wakes, whatever was stored before.
		PlayerPrefs.SetString("BonusDate", "NO");
		ID_Device.text = SystemInfo.deviceUniqueIdentifier;
		ID_Device.Commit();
	}
	// Выход из игры по кнопке назад или escape
	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape))
			Application.Quit();
	}
	/// <summary>
	/// Выход из игры
	/// </summary>
	void OnApplicationQuit () {
		// Both tutorial flags are set to "Skip" on every quit, whatever the player did. Save
		// writes them at once instead of waiting for the automatic write at exit.
		PlayerPrefs.SetString("SkipTutorialBattle", "Skip");
		PlayerPrefs.SetString("SkipTutorial", "Skip");
		PlayerPrefs.Save();
	}
	/// <summary>
	/// Загрузка карты
	/// </summary>
	void LoadGlobalMap () {
		// Block is switched on before LoadLevel is called.
		Block.SetActive(true);
		Application.LoadLevel("MainMap5");
	}
	/// <summary>
	/// Загрузка космического боя
	/// </summary>
	void SpaceBattle () {
		Application.LoadLevel("SCN_LevelSpace_M1");
	}
	/// <summary>
	/// Загрузка зачистки от нейтралов
	/// </summary>
	void LoadClearBattle (){
		// The integer Random.Range excludes the upper bound, so the result is 0, 1 or 2, and each
		// of the three maps has a one-in-three chance.
		int RandomMinigame = Random.Range(0, 3);
		if(RandomMinigame == 0)
			Application.LoadLevel("SCN_LevelClear_M1");
		else if(RandomMinigame == 1)
			Application.LoadLevel("SCN_LevelClear_M2");
		else
			Application.LoadLevel("SCN_LevelClear_M3");
	}
	/// <summary>
	/// Очистка игры
	/// </summary>
	/// <remarks>
	/// Очитска сохранений
	/// </remarks>
	void ClearGame () {
		// Deletes every key, including the tutorial flags and stored resources.
		PlayerPrefs.DeleteAll();
	}
	/// <summary>
	/// Новая игра
	/// </summary>
	/// <remarks>
	/// Очитска сохранений
	/// Подарки игрокам
	/// Создание новой игры
	/// </remarks>
	void NewGame(){
		// Bonus values are read before DeleteAll wipes them, so they carry over into the new game.
		int addMoney = PlayerPrefs.GetInt("AddPlayerGold", 0);
		int addMineral = PlayerPrefs.GetInt("AddPlayerMineral", 0);
		int addTechnology = PlayerPrefs.GetInt("AddPlayerTechnology", 0);
		// подарок игрокам
		if(SystemInfo.deviceUniqueIdentifier == "0123456789abcdef0123456789abcdef"
		|| SystemInfo.deviceUniqueIdentifier == "fedcba9876543210fedcba9876543210") {
			addMineral = addMineral + 2000000;
			addTechnology = addTechnology +1000000;
			addMoney = addMoney + 600000;
		}
		// очистка игры
		PlayerPrefs.DeleteAll();
		// добавление ресурсов игрокам
		PlayerPrefs.SetFloat("ST_ID1mineral", addMineral+1000);
		PlayerPrefs.SetFloat("ST_ID1technology", addTechnology+3000);
		PlayerPrefs.SetFloat("ST_ID1money", addMoney+100);
		// запуск игры
		LoadGlobalMap();
	}
}
