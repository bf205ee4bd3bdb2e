/*
 * Picks Russian or English from the device's system language and writes fixed captions into the
 * battle scene's tk2dTextMesh labels: quest list, HUD captions, result screen, four stat blocks,
 * unit names and the tutorial step texts. Start drives the sequence: it calls exactly one of
 * RusLang or EngLang, which only assign .text, and then CommitText, which calls Commit on the same
 * meshes so the new strings are built into their geometry. Nothing is kept apart from the mesh
 * references wired in the Inspector, and the language is decided once, when Start runs.
 */
using UnityEngine;

/// <summary>
/// Every mesh field that the language methods or CommitText touch must be wired in the Inspector.
/// One unassigned reference throws NullReferenceException at that line, and Start stops there, so
/// every label after it in the method keeps its old text and no Commit runs.
/// </summary>
public class LocalizationBattle : MonoBehaviour {

	/// <summary>
	/// Both quest headings receive the same word in each language, while LQuest1 to LQuest4 each
	/// take one task line that begins with a dash.
	/// </summary>
	public tk2dTextMesh LQHead;
	public tk2dTextMesh LQHead2;
	public tk2dTextMesh LQuest1;
	public tk2dTextMesh LQuest2;
	public tk2dTextMesh LQuest3;
	public tk2dTextMesh LQuest4;
	
	/// <summary>
	/// Single HUD captions. The wave caption ends with a colon in both languages, and LJLeft,
	/// LJRight and LJKill hold the joystick side and removal hints.
	/// </summary>
	public tk2dTextMesh LLevel;
	public tk2dTextMesh LAutoUnit;
	public tk2dTextMesh LWave;
	public tk2dTextMesh LExitHead;
	public tk2dTextMesh LExitText;
	public tk2dTextMesh LExitYes;
	public tk2dTextMesh LExitNo;
	public tk2dTextMesh LPause;
	public tk2dTextMesh LJLeft;
	public tk2dTextMesh LJRight;
	public tk2dTextMesh LJKill;


	/// <summary>
	/// Result screen heading plus one caption each for the soldier, car, tank and robot categories.
	/// </summary>
	public tk2dTextMesh LResHead;
	public tk2dTextMesh LResSolder;
	public tk2dTextMesh LResCar;
	public tk2dTextMesh LResTank;
	public tk2dTextMesh LResRobot;
	
	
	public tk2dTextMesh LMerc;
	
	/// <summary>
	/// Four stat blocks share one label set. The language methods give LHP1 to LHP4 the same
	/// string, and likewise for each of the other five rows, so adding a fifth block means
	/// extending every chained assignment and CommitText.
	/// </summary>
	public tk2dTextMesh LHP1;
	public tk2dTextMesh LTimeArr1;
	public tk2dTextMesh LDamage1;
	public tk2dTextMesh LAtackRange1;
	public tk2dTextMesh LSpeed1;
	public tk2dTextMesh LCount1;
	
	public tk2dTextMesh LHP2;
	public tk2dTextMesh LTimeArr2;
	public tk2dTextMesh LDamage2;
	public tk2dTextMesh LAtackRange2;
	public tk2dTextMesh LSpeed2;
	public tk2dTextMesh LCount2;
		
	public tk2dTextMesh LHP3;
	public tk2dTextMesh LTimeArr3;
	public tk2dTextMesh LDamage3;
	public tk2dTextMesh LAtackRange3;
	public tk2dTextMesh LSpeed3;
	public tk2dTextMesh LCount3;
	
	public tk2dTextMesh LHP4;
	public tk2dTextMesh LTimeArr4;
	public tk2dTextMesh LDamage4;
	public tk2dTextMesh LAtackRange4;
	public tk2dTextMesh LSpeed4;
	public tk2dTextMesh LCount4;
		
	public tk2dTextMesh LBSIClose;
	
	//Unit
	public tk2dTextMesh LSolder;
	/// <summary>
	/// Unit name captions, from LSolder above down to LRobot. LocalizationGlobalMap sets the same
	/// names with the same strings on its own meshes, so a renamed unit has to be changed in both
	/// classes.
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
	/// Tutorial steps come in pairs, with _H for a heading and _T for the body. The language
	/// methods give text to every _T mesh but to the _H meshes only from LT8_H to LT14_H. The LT4
	/// extras list the building types that step 4 introduces.
	/// </summary>
	public tk2dTextMesh LT1_H;
	public tk2dTextMesh LT1_T;
	public tk2dTextMesh LT2_H;
	public tk2dTextMesh LT2_T;
	public tk2dTextMesh LT3_H;
	public tk2dTextMesh LT3_T;
	public tk2dTextMesh LT4_H;
	public tk2dTextMesh LT4_T;
	public tk2dTextMesh LT4_Gold;
	public tk2dTextMesh LT4_Mineral;
	public tk2dTextMesh LT4_Tech;
	public tk2dTextMesh LT4_Solder;
	public tk2dTextMesh LT4_Car;
	public tk2dTextMesh LT4_Tank;
	public tk2dTextMesh LT5_H;
	public tk2dTextMesh LT5_T;
	public tk2dTextMesh LT6_H;
	public tk2dTextMesh LT6_T;
	public tk2dTextMesh LT7_H;
	public tk2dTextMesh LT7_T;
	public tk2dTextMesh LT8_H;
	public tk2dTextMesh LT8_T;
	public tk2dTextMesh LT9_H;
	public tk2dTextMesh LT9_T;
	public tk2dTextMesh LT10_H;
	public tk2dTextMesh LT10_T;
	public tk2dTextMesh LT11_H;
	public tk2dTextMesh LT11_T;
	public tk2dTextMesh LT12_H;
	public tk2dTextMesh LT12_T;
	public tk2dTextMesh LT13_H;
	public tk2dTextMesh LT13_T;
	public tk2dTextMesh LT14_H;
	public tk2dTextMesh LT14_T;
	
	// Use this for initialization
	void Start () {

		// SystemLanguage.Russian converts to exactly "Russian", and the comparison is ordinal and
		// case-sensitive, so only that one enum value selects RusLang. Any other value, including
		// Unknown, gets English; a device reporting Ukrainian, for example, shows the English
		// texts.
		if(Application.systemLanguage.ToString() == "Russian")
		{
			RusLang();	
		}
		else{
			EngLang();
		}
		
		// Runs after whichever language method was chosen, because those methods only assign
		// .text. Commit then builds each mesh from its new string.
		CommitText();
	}

	/// <summary>
	/// Assigns the Russian string to each wired label and commits nothing. Start calls CommitText
	/// right after this method returns.
	/// </summary>
	public void RusLang()
	{
		LQHead.text = "ЗАДАЧИ";
		LQHead2.text = "ЗАДАЧИ";
		LQuest1.text = "- Выдержать натиск волн и уничтожить все войска противника";
		LQuest2.text = "- Захватить все нейтральные и вражеские здания";
		LQuest3.text = "- Уничтожить базу врага";
		LQuest4.text = "- Перебить как можно больше войск противника";

		LJLeft.text = "слева";
		LJRight.text = "справа";
		LJKill.text = "убрать джойстик";

		LPause.text = "ПАУЗА";
		LResHead.text = "РЕЗУЛЬТАТ";
		LResSolder.text = "СОЛДАТ";
		LResCar.text = "МАШИНА";
		LResTank.text = "ТАНК";
		LResRobot.text = "РОБОТ";
		LLevel.text = "Уровень";
		
		LAutoUnit.text = "Включено автоматическое управление армией";
		LWave.text = "ВОЛНА:";
		
		LMerc.text = "НАЁМНИКИ";
		
		// Each chained line sets all four blocks at once. C# runs the setters from right to left,
		// and each assignment yields the string itself, so LHP4 is set first, then LHP3, LHP2 and
		// LHP1, all to the same text.
		LHP1.text = LHP2.text = LHP3.text = LHP4.text = "Здоровье";
		LTimeArr1.text = LTimeArr2.text = LTimeArr3.text = LTimeArr4.text = "Время прибытия";
		LDamage1.text = LDamage2.text = LDamage3.text = LDamage4.text = "Урон";
		LAtackRange1.text = LAtackRange2.text = LAtackRange3.text = LAtackRange4.text = "Радиус атаки";
		LSpeed1.text = LSpeed2.text = LSpeed3.text = LSpeed4.text = "Скорость";
		LCount1.text = LCount2.text = LCount3.text = LCount4.text = "Кол-во юнитов";
		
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
		
		// The \n inside these strings starts a new line within the same mesh, which splits the
		// step into a main paragraph and a separate warning line.
		LT1_T.text = "Командир — это наш первый бой на этой земле, основной нашей задачей является захват зданий и противостояние вражеской армии которые могут в любую минут прийти на территорию. \nВАЖНО: следите за тем чтобы вражеские войска не захватили нашу базу на неё указывает стрелка, иначе мы проиграем битву";
		
		LT2_T.text = "Для захвата здания необходимо выбрать юнита и направить его в нужную нам область. Помните солдаты сами атакуют врагов и им не нужно указывать цель.\nПопробуйте выбрать солдата.";

		LT3_T.text = "Теперь отправьте война захватывать шахту";

	
		// The body ends with a colon that leads into the six building lines below, LT4_Gold
		// through LT4_Tank, which are separate meshes committed on their own.
		LT4_T.text = "Нам необходимо дождаться, когда время захвата станет равным нулю после этого шахта будет принадлежат нашей фракции.\nПо мере продвижения в глубь острова мы будем встречаться с различными зданиями, вот некоторые из них:";
		LT4_Gold.text = "Золотая шахта – позволяет добывать золото во время боя";
		LT4_Mineral.text = "Шахта с минералами – позволяет добывать минералы во время боя";
		LT4_Tech.text = "Лаборатория – позволяет изучать технологии во время боя";
		LT4_Solder.text = "Казармы – создаёт солдат во время боя";
		LT4_Car.text = "Завод машин – создаёт военные машины во время боя";
		LT4_Tank.text = "Завод танков – создаёт танки во время боя";
			
		LT5_T.text = "А теперь я ознакомлю вас с боевым интерфейсом, снизу экрана находится панель ваших войск, с помощью неё вы можете вызывать подмогу. Выберите солдат чтобы они смогли помочь вам в битве";
				
		LT6_T.text = "Здорово Командир! Так держать\nВойска могут добираться до поля боя продолжительное время, чтобы ускорить прибытие войск к полю боя нажмите кнопку ускорить на неё указывает стрелочка.";
		
		LT7_T.text = "Вам нет равных Командир!\nНастало время ознакомить вас с боевым интерфейсом. Здесь находится панель вашего опыта.\nЗарабатывать опыт и повышать уровень можно убивая врагов на поле боя, новый уровень позволит вам нанимать более совершенные войска.\nРядом с ней находятся способности юнитов, которые можно применять в бою, например, устанавливать боевые башни";
				
		// From step 8 on, each step also fills its heading mesh, so these steps set two meshes and
		// CommitText commits both.
		LT8_H.text = "Автоматическое управление войсками";
		LT8_T.text = "Здесь вы можете включить автоматическое управление войсками. Войска без вашего прямого участия сами начнут захватывать здания и уничтожать врагов, но помните, что в данном режиме войска могут действовать не так как вы задумали";
		
		LT9_H.text = "Прибытие войск врага";
		LT9_T.text = "Здесь указано время через которое прибудет враг на данную территорию, помните, что враг может отправлять войска несколькими волнами, а в промежутках между ними вам лучше обустраивать территорию и расставлять войска для обороны";
		
		LT10_H.text = "Панель ресурсов";
		LT10_T.text = "Это панель ваших ресурсов, в бою вы можете захватывать шахты и получать с них ресурсы которые можно использовать для найма войск или улучшения вашего робота";
		
		LT11_H.text = "Наёмники";
		LT11_T.text = "Командир здесь вы можете покупать наёмные войска которые прибудут на поле боя немедленно. Наёмники рады сражаться за ваши деньги";
		
		LT12_H.text = "Мини карта";
		LT12_T.text = "На мини карте вы можете видеть общее положение объектов, перемещение войск, а также белыми стрелочками на ней указаны места вероятного прибытия войск врага.\nТакже вы можете перемещать камеру используя мини карту для этого достаточно нажать на район куда бы вы хотели переместить камеру";
		
		LT13_H.text = "Управление";
		LT13_T.text = "Для управления камерой используйте джойстик, также можно увеличивать и уменьшать расстояние камеры от земли.";
		
		LT14_H.text = "Конец инструктажа";
		LT14_T.text = "На этом инструктаж закончен, завоюйте эту территорию Командир!!!";
	
	}

	/// <summary>
	/// Sets the same fields as RusLang, with English strings. When a label is added to one method
	/// it has to be added to the other, or that label keeps its old text in one language. This
	/// method also only assigns, and CommitText follows it in Start.
	/// </summary>
	public void EngLang()
	{
		
		LQHead.text = "TASK";
		LQHead2.text = "TASK";
		LQuest1.text = "- Survive the onslaught of waves and destroy all enemy troops ";
		LQuest2.text = "- Capture all neutral and enemy buildings ";
		LQuest3.text = "- Destroy the enemy base ";
		LQuest4.text = "- Smash as many enemy troops";
		
		LJLeft.text = "left";
		LJRight.text = "to the right";
		LJKill.text = "remove the joystick";
		
		LPause.text = "PAUSE";
		
		LResHead.text = "RESULT";
		LResSolder.text = "SOLDIER";
		LResCar.text = "CAR";
		LResTank.text = "TANK";
		LResRobot.text = "ROBOT";
		
		LLevel.text = "Level";
		
		LAutoUnit.text = "Included automatic army";
		LWave.text = "WAVE:";
		
		LMerc.text = "MERCENARIES";
		
		// Same chained pattern as the Russian set: each row label goes to all four stat blocks
		// through right-to-left assignment.
		LHP1.text = LHP2.text = LHP3.text = LHP4.text = "Health";
		LTimeArr1.text = LTimeArr2.text = LTimeArr3.text = LTimeArr4.text = "Time of arrival";
		LDamage1.text = LDamage2.text = LDamage3.text = LDamage4.text = "Damage";
		LAtackRange1.text = LAtackRange2.text = LAtackRange3.text = LAtackRange4.text = "Attack range";
		LSpeed1.text = LSpeed2.text = LSpeed3.text = LSpeed4.text = "Speed";
		LCount1.text = LCount2.text = LCount3.text = LCount4.text = "Number of units";
		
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
		
		// English tutorial bodies keep the same \n breaks as the Russian ones, so the warning in
		// step 1 still starts on its own line.
		LT1_T.text = "Command - this is our first fight on this earth, our main goal is to capture buildings and opposition to the enemy army that can at any moment to come to the territory.\nIMPORTANT: be careful not to enemy troops captured our base on her arrow points, otherwise we will lose the battle";

		LT2_T.text = "To capture the building you need to select the unit and send it to us in the right area. Remember the soldiers themselves attack the enemies and they do not need to specify the purpose.\nTry to select a soldier.";

		LT3_T.text = "Now send war grab mine";

	
		LT4_T.text = "We need to wait until the seizure is zero then mine is owned by our group.\nAs we move deeper into the island, we will meet with the various buildings, here are some of them:";
		LT4_Gold.text = "Gold mine - lets dig for gold in the battle";
		LT4_Mineral.text = "Mine with minerals - allows to extract minerals during combat";
		LT4_Tech.text = "Laboratory - technology allows us to study during the battle";
		LT4_Solder.text = "Barracks - creates soldiers during the battle";
		LT4_Car.text = "Factory machines - creates military vehicles during combat";
		LT4_Tank.text = "Plant tanks - tanks creates during combat";
			
		LT5_T.text = "Excellent Command!\nAnd now I introduce you to the combat interface, bottom of the screen is the panel of your troops, with the help of it, you can call for help. Select the soldiers so that they can help you in your battle";
				
		LT6_T.text = "Great commander! keep it up\nTroops can get to the battlefield for a long time to accelerate the arrival of troops to the battlefield, click on it to accelerate the arrow indicates.";
		
		LT7_T.text = "You do not have equal Commander!\nIt is time to introduce you to the combat interface. Here is a panel of your experience.\nEarn experience and can increase the level of killing enemies on the battlefield, the new level will allow you to recruit better troops.\nNext to it are the ability of units that can be used in combat, for example, to install battle towers";
				
		LT8_H.text = "Automatic control of troops";
		LT8_T.text = "Here you can enable the automatic control of the troops. Troops without your direct participation themselves begin to seize buildings and destroy enemies, but remember that in this mode, the troops can not act as you have in mind";
		
		LT9_H.text = "Arrival of enemy troops";
		LT9_T.text = "This represents the time after which the enemy will come to this territory, remember that the enemy can send troops in several waves, and in between you better equip area and arrange for defense forces";
		
		LT10_H.text = "resource panel";
		LT10_T.text = "This panel of your resources, in battle you can grab mine and get them with the resources that can be used for the recruitment of troops or improve your robot";
		
		LT11_H.text = "mercenaries";
		LT11_T.text = "Commander here you can buy mercenaries to arrive on the battlefield immediately. Mercenaries are glad to fight for your money";
		
		LT12_H.text = "mini map";
		LT12_T.text = "At the mini map you can see the general location of objects, the movement of troops, as well as the white arrows on it are likely places arrival enemy troops.\nYou can also move the camera using the mini map it is enough to click on the area where you would like to move the camera";
		
		LT13_H.text = "control";
		LT13_T.text = "To control the camera using a joystick, you can also increase or decrease the distance of the camera from the ground.";
		
		LT14_H.text = "end of instruction";
		LT14_T.text = "At this briefing is completed, the area commander conquer!";
	


		
	}

	/// <summary>
	/// Calls Commit on every mesh that the language methods write, grouped in the same order as the
	/// assignments. A mesh that is added to RusLang and EngLang must also be added here so that its
	/// new text gets committed.
	/// </summary>
	void CommitText()
	{
		
		LQHead.Commit();
		LQHead2.Commit();
		LQuest1.Commit();
		LQuest2.Commit();
		LQuest3.Commit();
		LQuest4.Commit();
		
		LJLeft.Commit();
		LJRight.Commit();
		LJKill.Commit();
		
		LPause.Commit();
		LResHead.Commit();
		LResSolder.Commit();
		LResCar.Commit();
		LResTank.Commit();
		LResRobot.Commit();
		
		LLevel.Commit();
		LAutoUnit.Commit();
		LWave.Commit();
		
		LMerc.Commit();
			
		LHP1.Commit();
		LTimeArr1.Commit();
		LDamage1.Commit();
		LAtackRange1.Commit();
		LSpeed1.Commit();
		LCount1.Commit();
		
		LHP2.Commit();
		LTimeArr2.Commit();
		LDamage2.Commit();
		LAtackRange2.Commit();
		LSpeed2.Commit();
		LCount2.Commit();
			
		LHP3.Commit();
		LTimeArr3.Commit();
		LDamage3.Commit();
		LAtackRange3.Commit();
		LSpeed3.Commit();
		LCount3.Commit();
		
		LHP4.Commit();
		LTimeArr4.Commit();
		LDamage4.Commit();
		LAtackRange4.Commit();
		LSpeed4.Commit();
		LCount4.Commit();
		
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
		
		// All _T meshes are committed, but among the headings only LT8_H to LT14_H, matching the
		// ones the language methods assign.
		LT1_T.Commit();
		LT2_T.Commit();
		LT3_T.Commit();
		LT4_T.Commit();
		LT4_Gold.Commit();
		LT4_Mineral.Commit();
		LT4_Tech.Commit();
		LT4_Solder.Commit();
		LT4_Car.Commit();
		LT4_Tank.Commit();
		LT5_T.Commit();
		LT6_T.Commit();
		LT7_T.Commit();
		LT8_H.Commit();
		LT8_T.Commit();
		LT9_H.Commit();
		LT9_T.Commit();
		LT10_H.Commit();
		LT10_T.Commit();
		LT11_H.Commit();
		LT11_T.Commit();
		LT12_H.Commit();
		LT12_T.Commit();
		LT13_H.Commit();
		LT13_T.Commit();
		LT14_H.Commit();
		LT14_T.Commit();
	}
}
