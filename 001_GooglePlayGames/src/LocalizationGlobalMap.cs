/*
 * Localizes the campaign map screen. Start first writes the detected system language name into a
 * label, then fills the HUD, unit names, the army and hero stat panels, the resource and bank
 * dialog captions and eleven tutorial texts in Russian or English. CommitText then commits the
 * same meshes and ends by asking Unity to unload unreferenced assets. Each referenced mesh must be
 * wired in the Inspector, because a missing one throws an exception and stops the rest of Start.
 */
using UnityEngine;

public class LocalizationGlobalMap : MonoBehaviour {

	/// <summary>
	/// Receives the raw SystemLanguage name, for example "Russian", "English" or "Unknown",
	/// whichever language is then chosen.
	/// </summary>
	public tk2dTextMesh langSystems;
	
	/// <summary>
	/// Top-level map captions. The action points and moves captions end with a colon in both
	/// languages.
	/// </summary>
	public tk2dTextMesh LLevel;
	public tk2dTextMesh LActionPoint;
	public tk2dTextMesh LMakeSteps;
	public tk2dTextMesh LArmy;
	public tk2dTextMesh LHero;
	public tk2dTextMesh LAtack;
	public tk2dTextMesh LTerritory;
	public tk2dTextMesh LRes;
	public tk2dTextMesh LMining;
	public tk2dTextMesh LArmyEnemy;
	public tk2dTextMesh LStructInfo;
	
	//Unit
	public tk2dTextMesh LSolder;
	/// <summary>
	/// Unit names, from LSolder above down to LRobot, use the same strings as the battle class's
	/// unit captions, so a change must be made in both places.
	/// </summary>
	public tk2dTextMesh LRazvedCar;
	public tk2dTextMesh LInjener;
	public tk2dTextMesh LLTank;
	public tk2dTextMesh LArta;
	public tk2dTextMesh LSniper;
	public tk2dTextMesh LBMP;
	public tk2dTextMesh LShturmCar;
	public tk2dTextMesh LMTank;
	public tk2dTextMesh LLCar;
	public tk2dTextMesh LRPG;
	public tk2dTextMesh LFCar;
	public tk2dTextMesh LTOS;
	public tk2dTextMesh LHTank;
	public tk2dTextMesh LRobot;
	
	/// <summary>
	/// A single stat block here, unlike the four numbered blocks in the battle scene.
	/// </summary>
	public tk2dTextMesh LHP;
	public tk2dTextMesh LTimeArr;
	public tk2dTextMesh LDamage;
	public tk2dTextMesh LAtackRange;
	public tk2dTextMesh LSpeed;
	public tk2dTextMesh LCount;
	
	public tk2dTextMesh LBSIClose;
	
	/// <summary>
	/// Hero upgrade panel heading and its stat rows. LHHP, LHAtackRange and LHDamage get the same
	/// words as the army rows, and LHTimeRech is the only row without an army counterpart.
	/// </summary>
	public tk2dTextMesh LStructHero;
	
	public tk2dTextMesh LHHP;
	public tk2dTextMesh LHAtackRange;
	public tk2dTextMesh LHDamage;
	public tk2dTextMesh LHTimeRech;
	public tk2dTextMesh LHSpeed;
	
	public tk2dTextMesh LBSHClose;

	//DialogWindows To Bank
	public tk2dTextMesh LDialogWindowsToBank;
	/// <summary>
	/// Captions for the out-of-resources prompt and the bank window. The language methods assign
	/// only the heading and body of the prompt and the bank heading.
	/// </summary>
	public tk2dTextMesh LDWTBText;
	public tk2dTextMesh LDWTBYes;
	public tk2dTextMesh LDWTBNo;

	//DialogWindows ActionPoint
	public tk2dTextMesh LDialogWindowsActionPoint;
	public tk2dTextMesh LDWAPText;

	//DialogWindows Bank
	public tk2dTextMesh LDialogWindowsBank;
	public tk2dTextMesh LDWBClose;

	//Tutorial
	public tk2dTextMesh LTutorial1;
	/// <summary>
	/// Step texts for the map tutorial, LTutorial1 to LTutorial11, each filled by both language
	/// methods.
	/// </summary>
	public tk2dTextMesh LHTutorial1;
	public tk2dTextMesh LTutorial2;
	public tk2dTextMesh LTutorial3;
	public tk2dTextMesh LTutorial4;
	public tk2dTextMesh LTutorial5;
	public tk2dTextMesh LTutorial6;
	public tk2dTextMesh LTutorial7;
	public tk2dTextMesh LTutorial8;
	public tk2dTextMesh LTutorial9;	
	public tk2dTextMesh LTutorial10;
	public tk2dTextMesh LTutorial11;

	// Use this for initialization
	void Start () {
		// Runs before the branch and is committed at once, so this label shows the detected
		// language name even when the device falls back to English.
		langSystems.text = Application.systemLanguage.ToString();
		langSystems.Commit();
						
		// Same exact-match rule as the battle scene: only the enum value Russian selects RusLang,
		// and every other language gets English.
		if(Application.systemLanguage.ToString() == "Russian")
		{
			RusLang();	
		}
		else{
			EngLang();
		}

		CommitText();
	}
	
	/// <summary>
	/// Assigns Russian text only. CommitText, called next by Start, builds the meshes.
	/// </summary>
	public void RusLang()
	{
		LLevel.text = "Уровень";
		LActionPoint.text = "Очки действий:";
		LMakeSteps.text = "Сделано ходов:";
		LArmy.text = "АРМИЯ";
		LHero.text = "ГЕРОЙ";
		LAtack.text = "АТАКОВАТЬ";
		LTerritory.text = "Территория";
		LStructInfo.text = "НАЙМ АРМИИ";
		
		//Unit
		LSolder.text = "солдат";
		LRazvedCar.text = "машина разведки";
		LInjener.text = "инженер";
		LLTank.text = "легкий танк";
		LArta.text = "артиллерия";
		LSniper.text = "снайпер";
		LBMP.text = "БМП";
		LShturmCar.text = "штурмовая машина";
		LMTank.text = "средний танк";
		LLCar.text = "легкая машина";
		LRPG.text = "РПГ";
		LFCar.text = "огнеметная система";
		LTOS.text = "ТОС";
		LHTank.text = "тяжелый танк";
		LRobot.text = "робот";
		
		LHP.text = "Здоровье";
		LTimeArr.text = "Время прибытия";
		LDamage.text = "Урон";
		LAtackRange.text = "Радиус атаки";
		LSpeed.text = "Скорость";
		LCount.text = "Кол-во юнитов";
		
		LStructHero.text = "УЛУЧШЕНИЕ ГЕРОЯ";
		
		LHHP.text = "Здоровье";
		LHAtackRange.text = "Радиус атаки";
		LHDamage.text = "Урон";
		LHTimeRech.text = "Время перезарядки";
		LHSpeed.text = "Скорость";

		LDialogWindowsToBank.text = "НЕТ РЕСУРСОВ";
		LDWTBText.text = "Командир у нас не хватает ресурсов,\n  давайте пополним запасы?";
		
		LDialogWindowsBank.text = "БАНК";
		
		// The Russian tutorial texts are wrapped by hand with \n, usually every four to six words.
		// The English counterparts below are single lines with no \n.
		LTutorial1.text = "Командир наши войска высадились\nна острове, для дальнейшего захвата\nострова нам понадобится армия,\nа также улучшение вашего робота.\nНаравне с нами остров пытаются\nзахватить наши враги";
		LTutorial2.text = "Командир нам необходимо пополнить\nнашу армию новобранцами.";
		LTutorial3.text = "Командир как вы можете видеть не\nвсе войска сейчас нам доступны,\nони будут открываться по мере того\nкак будет расти ваш уровень,\nа сейчас выберите вот этого солдата";
		LTutorial4.text = "Каждый вид войск можно нанимать\nза различные ресурсы, наймите \nотряд для того чтобы мы могли\nиспользовать их в бою, когда\nнападем на вражескую территорию";
		LTutorial5.text = "Командир почти у каждого вида\nвойск есть свои способности которые\nони могут применять в бою, это и\nстроительство боевых башен, и\nстроительство заводов и т.д.,  давайте\nприобретем у солдата способность";
		LTutorial6.text = "Командир закройте окно найма войск ";
		LTutorial7.text = "Откройте окно улучшения героя,\n чтобы повысить параметры вашего робота";
		LTutorial8.text = "Командир ваш робот — это машина\nубийца способная в одиночку\nпротивостоять армии врага, но для\nэтого его необходимо постоянно\nсовершенствовать повысьте скорость";
		LTutorial9.text = "Командир закройте окно";
		LTutorial10.text = "Командир настало время атаковать\nвражескую территорию, помните,\nчто вы можете нападать только на\nвражеские территории которые\nграничат с вашими территориями,\nвыберите эту территорию";
		LTutorial11.text = "Здесь вы можете видеть информацию\nо территории:\n1.Какой вид ресурсов добывается\n2.Сколько ресурсов осталось\n3.Сколько ресурсов добывается за ход\n4.Какие виды войск врага могут быть\n на карте\n Нажмите на кнопку “АТАКОВАТЬ”";
	
	}

	/// <summary>
	/// Sets the same fields as RusLang with English strings, so both methods must be changed
	/// together when a label is added.
	/// </summary>
	public void EngLang()
	{
		LLevel.text = "Level";
		LActionPoint.text = "Action points:";
		LMakeSteps.text = "Made moves:";
		LArmy.text = "ARMY";
		LHero.text = "HERO";
		LAtack.text = "ATTACK";
		LTerritory.text = "Territory";
		LStructInfo.text = "ARMY RECRUITMENT";
		
		//Unit
		LSolder.text = "soldier";
		LRazvedCar.text = "machine intelligence";
		LInjener.text = "engineer";
		LLTank.text = "light Tank";
		LArta.text = "artillery";
		LSniper.text = "sniper";
		LBMP.text = "BMP";
		LShturmCar.text = "assault Vehicle";
		LMTank.text = "medium Tank";
		LLCar.text = "lightweight machine";
		LRPG.text = "RPG";
		LFCar.text = "flamethrower system ";
		LTOS.text = "CBT";
		LHTank.text = "heavy tank ";
		LRobot.text = "robot";
		
		LHP.text = "Health";
		LTimeArr.text = "Time of arrival";
		LDamage.text = "Damage";
		LAtackRange.text = "Attack range";
		LSpeed.text = "Speed";
		LCount.text = "Number of units";
		
		LStructHero.text = "IMPROVING THE HERO";
		
		LHHP.text = "Health";
		LHAtackRange.text = "Attack range";
		LHDamage.text = "Damage";
		LHTimeRech.text = "Recharge time";
		LHSpeed.text = "Speed";

		LDialogWindowsToBank.text = "NO RESOURCES";
		LDWTBText.text = "Command we do not have the resources,\n let's restocked?";
		
		LDialogWindowsBank.text = "BANK";
		
		LTutorial1.text = "Commander of our forces landed on the island, to further capture of the island, we need the army, as well as improve your robot. Together with us, trying to capture the island of our enemies";
		LTutorial2.text = "Command, we need to replenish our army recruits.";
		LTutorial3.text = "Command as you can see, not all troops are now available to us, they will be open as will increase your level, and now select the soldier's";
		LTutorial4.text = "Every kind of troops you can hire for a variety of resources, hire a team to ensure that we can use them in combat when attacking enemy territory";
		LTutorial5.text = "Command almost every species has its own troops abilities that they can use in battle, this battle towers and construction, and the construction of factories, etc., let the soldier's ability to acquire";
		LTutorial6.text = "Command troops close the hiring";
		LTutorial7.text = "Open improvements hero to improve your robot parameters";
		LTutorial8.text = "Command your robot - a machine capable killer alone against the enemy army, but for this it is necessary to continuously improve the speed promote";
		LTutorial9.text = "Command to close the window";
		LTutorial10.text = "Command it is time to attack enemy territory, remember that you can only attack enemy territory bordering your territories, select the area";
		LTutorial11.text = "Here you can see information about the area: 1.Which kind of resources extracted 2.Skolko resources left 3.Skolko resources produced per turn 4.Kak kinds of enemy troops can be on the map Click on the ATTACK";
		
	}

	/// <summary>
	/// Commits every mesh the language methods write, in the same groups. The langSystems label is
	/// not included because Start already committed it.
	/// </summary>
	private void CommitText()
	{
		LLevel.Commit();
		LActionPoint.Commit();
		LMakeSteps.Commit();
		LArmy.Commit();
		LHero.Commit();
		LAtack.Commit();
		LTerritory.Commit();
		LStructInfo.Commit();
		
		//Unit
		LSolder.Commit();
		LRazvedCar.Commit();
		LInjener.Commit();
		LLTank.Commit();
		LArta.Commit();
		LSniper.Commit();
		LBMP.Commit();
		LShturmCar.Commit();
		LMTank.Commit();
		LLCar.Commit();
		LRPG.Commit();
		LFCar.Commit();
		LTOS.Commit();
		LHTank.Commit();
		LRobot.Commit();
		
		LHP.Commit();
		LTimeArr.Commit();
		LDamage.Commit();
		LAtackRange.Commit();
		LSpeed.Commit();
		LCount.Commit();
		
		LStructHero.Commit();
		
		LHHP.Commit();
		LHAtackRange.Commit();
		LHDamage.Commit();
		LHTimeRech.Commit();
		LHSpeed.Commit();

		LDialogWindowsToBank.Commit();
		LDWTBText.Commit();
		LDialogWindowsBank.Commit();
		
		LTutorial1.Commit();
		LTutorial2.Commit();
		LTutorial3.Commit();
		LTutorial4.Commit();
		LTutorial5.Commit();
		LTutorial6.Commit();
		LTutorial7.Commit();
		LTutorial8.Commit();
		LTutorial9.Commit();
		LTutorial10.Commit();	
		LTutorial11.Commit();

		// Runs after all commits and asks Unity to unload assets that nothing references any more.
		// The returned AsyncOperation is not kept, so the unloading finishes after this method
		// returns.
		Resources.UnloadUnusedAssets();
	}
}
