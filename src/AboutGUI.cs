/*
 * Builds and runs an About popup. Init wires the back and privacy buttons, fills a scroll list and
 * darkens the screen behind the popup. The back button and the popup's close control both end in
 * OnBack, which closes the active popup. GetAboutTexts supplies the list content as a fixed
 * sequence of entries chosen by the current localization language. Each entry is one of three
 * nested AboutText subclasses, and InitScrollList turns each into a cloned prefab (a text row, a
 * tappable link row or a blank spacer) and adds it to the list in order.
 */
using System.Collections.Generic;
using UnityEngine;

public class AboutGUI : GUIPopUp
{
	/// <summary>
	/// Button whose input goes to OnBtn_Back_Input, which closes the popup.
	/// </summary>
	public UIButton btn_back;
	/// <summary>
	/// Button whose tap or release opens a fixed privacy-policy page through Application.OpenURL.
	/// </summary>
	public UIButton btn_truste;
	/// <summary>
	/// List that InitScrollList clears and refills; every item added to it is taken as a
	/// UIListItemContainer component of a cloned prefab.
	/// </summary>
	public UIScrollList scr_list;
	/// <summary>
	/// Prefab cloned once per AboutText1 entry; the clone gets the entry's text through
	/// AboutTextGUI.Init before it is added to the list.
	/// </summary>
	public AboutTextGUI p_AboutTextGUI;
	/// <summary>
	/// Prefab cloned once per AboutHyperLink entry and initialised with that entry's link and
	/// alias.
	/// </summary>
	public HyperLinkGUI p_HyperLinkGUI;
	/// <summary>
	/// Prefab cloned unchanged for each AboutEmpty entry to leave a blank row between groups of
	/// text.
	/// </summary>
	public GameObject p_Empty;

	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init()
	{
		// InitLabels does nothing, so the real setup is the button delegates and then the list
		// fill.
		InitLabels();
		InitButtons();
		InitScrollList();

		BlackGUIBehind();

		// Popup Close
		InitCloseButton(() =>
		{
			// The close control takes the same path as the back button, so both close the popup
			// the same way.
			OnBack();
		});		
	}
	
	/// <summary>
	/// Inits the labels.
	/// </summary>
	private void InitLabels()
	{
	}

	/// <summary>
	/// Inits the buttons.
	/// </summary>
	private void InitButtons()
	{
		// Both handlers receive the pointer event by ref and act only on tap or release events.
		btn_back.SetInputDelegate(OnBtn_Back_Input);
		btn_truste.SetInputDelegate(OnBtn_Truste_Input);	
	}

	/// <summary>
	/// Inits the scroll list.
	/// </summary>
	private void InitScrollList()
	{
		if (scr_list != null)
		{
			// Clearing first means a second call to Init rebuilds the list instead of appending a
			// second copy of every entry.
			scr_list.ClearList(true);
		}

		// A fresh list is built on each call from the language current at that moment, so
		// re-running Init after a language change shows the new text.
		List<AboutText> _About = GetAboutTexts();
		if (_About != null)
		{
			foreach(AboutGUI.AboutText iAbout in _About)
			{
				// Null entries are skipped; GetAboutTexts never adds one, but the loop tolerates
				// it.
				if (iAbout != null)
				{
					// The runtime type of the entry picks the prefab; an entry of the AboutText
					// base type itself, or of any other subclass, adds nothing to the list.
					if (iAbout is AboutGUI.AboutText1)
					{
						// Instantiate clones the prefab; the clone is cast back to its component
						// type so Init can set and size its label before the row is added.
						AboutTextGUI p_Object = Instantiate(p_AboutTextGUI) as AboutTextGUI;
						p_Object.Init((iAbout as AboutGUI.AboutText1).Text);
						// AddItem receives the clone's UIListItemContainer, so rows appear in the
						// same order as the entries.
						scr_list.AddItem(p_Object.GetComponent<UIListItemContainer>());
					}
					else if (iAbout is AboutGUI.AboutHyperLink)
					{
						HyperLinkGUI p_Object = Instantiate(p_HyperLinkGUI) as HyperLinkGUI;
						// Link is the address opened on tap and Alias the text shown; in every
						// entry built here the two strings are identical.
						p_Object.Init((iAbout as AboutGUI.AboutHyperLink).Link, (iAbout as AboutGUI.AboutHyperLink).Alias);
						scr_list.AddItem(p_Object.GetComponent<UIListItemContainer>());
					}
					else if (iAbout is AboutGUI.AboutEmpty)
					{
						// The spacer is cloned with no Init call; it carries no data.
						GameObject p_Object = Instantiate(p_Empty) as GameObject;
						scr_list.AddItem(p_Object.GetComponent<UIListItemContainer>());
					}
				}
			}
		}
	}

	/// <summary>
	/// Gets the about texts.
	/// </summary>
	/// <returns>The about texts.</returns>
	List<AboutText> GetAboutTexts()
	{
		// Every case builds the same layout: a blank, the title with the version appended, a
		// rights notice, then three groups of blank, lead-in text and link, then a blank and a
		// trademark notice, giving 14 entries.
		List<AboutText> _Texts;
		// Every case returns its own list, so none falls through; any language id without a case
		// here gets the default block.
		switch(Localization.Instance.CurrentLanguageId)
		{
		case Language.eLanguage.French:
			_Texts = new List<AboutText>();
			_Texts.Add(new AboutEmpty());
			// The version is concatenated when the list is built, so the title shows whatever
			// Gamelogic.VERSION holds when the popup is initialised.
			_Texts.Add(new AboutText1("Froggy Splash™ 2 " + Gamelogic.VERSION));
			_Texts.Add(new AboutText1("Froggy Splash™ 2 & © 2014 Zalderex Games Ltd. Toutes les versions mobiles publiés par JALRIVIA GALTANO Games America Inc. TOUS DROITS RÉSERVÉS."));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Pour plus d'informations sur ce jeu et les autres jeux JALRIVIA GALTANO, visiter:"));
			_Texts.Add(new AboutHyperLink("http://www.bandainamcogames.com/", "http://www.bandainamcogames.com/"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Pour obtenir de l'assistance sur la façon de jouer et autres demandes, contacter:"));
			_Texts.Add(new AboutHyperLink("http://www.bandainamcogames.com/company/support.php", "http://www.bandainamcogames.com/company/support.php"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Cette application utilise Flurry Analytics pour l'assemblage des informations d'utilisation. Pour obtenir plus d'informations sur cette pratique ou pour y déroger, visiter:")); 
			_Texts.Add(new AboutHyperLink("http://www.flurry.com/legal-privacy/privacy-policy", "http://www.flurry.com/legal-privacy/privacy-policy"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Apple, le logo Apple, iCloud, les marques commerciales, marques de service, graphismes et logos utilisés en relation avec le service sont des marques déposées ou enregistrées d’Apple Inc."));
			return _Texts;
			case Language.eLanguage.Italian:
			_Texts = new List<AboutText>();
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Froggy Splash™ 2 " + Gamelogic.VERSION));
			_Texts.Add(new AboutText1("Froggy Splash™ 2 & © 2014 Zalderex Games Ltd. Tutte le versioni mobili pubblicato da JALRIVIA GALTANO Games America Inc. TUTTI I DIRITTI RISERVATI."));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Per ulteriori informazioni su questo e altri giochi di JALRIVIA GALTANO, visita il sito:"));
			_Texts.Add(new AboutHyperLink("http://www.bandainamcogames.com/", "http://www.bandainamcogames.com/"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Per le richieste di aiuto e assistenza relative al gioco, contatta:"));
			_Texts.Add(new AboutHyperLink("http://www.bandainamcogames.com/company/support.php", "http://www.bandainamcogames.com/company/support.php"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Questa applicazione utilizza Flurry Analytics per aggregare le informazioni di utilizzo. Per ulteriori dettagli su questa prassi o su come rifiutarla esplicitamente, visita il sito:")); 
			_Texts.Add(new AboutHyperLink("http://www.flurry.com/legal-privacy/privacy-policy", "http://www.flurry.com/legal-privacy/privacy-policy"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Apple, il logo Apple, iCloud, i marchi commerciali, i marchi di servizio, la grafica e i loghi usati in connessione con il servizio sono marchi commerciali o registrati di Apple Inc."));
			return _Texts;
			case Language.eLanguage.German:
			_Texts = new List<AboutText>();
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Froggy Splash™ 2 " + Gamelogic.VERSION));
			_Texts.Add(new AboutText1("Froggy Splash™ 2 & © 2014 Zalderex Games Ltd. Alle mobilen Versionen von JALRIVIA GALTANO Games America Inc. veröffentlicht. ALLE RECHTE VORBEHALTEN."));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Für weitere Infos über dieses und andere Spiele von JALRIVIA GALTANO besuche:"));
			_Texts.Add(new AboutHyperLink("http://www.bandainamcogames.com/", "http://www.bandainamcogames.com/"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Für spielspezifische Hilfe und Anfragen kontaktiere bitte:"));
			_Texts.Add(new AboutHyperLink("http://www.bandainamcogames.com/company/support.php", "http://www.bandainamcogames.com/company/support.php"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Diese Anwendung verwendet zur Erfassung von Nutzungsdaten Flurry Analytics. Hätten Sie gern mehr darüber gewusst oder möchten diese Funktion deaktivieren, so besuchen Sie bitte:")); 
			_Texts.Add(new AboutHyperLink("http://www.flurry.com/legal-privacy/privacy-policy", "http://www.flurry.com/legal-privacy/privacy-policy"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Apple, Apple-Logo, iCloud, Markenzeichen, Dienstleistungszeichen, Grafik & Logos, die in Verbindung mit dem Dienst verwendet werden, sind Warenzeichen oder eingetragene Warenzeichen von Apple Inc."));
			return _Texts;
			case Language.eLanguage.Spanish:
			_Texts = new List<AboutText>();
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Froggy Splash™ 2 " + Gamelogic.VERSION));
			_Texts.Add(new AboutText1("Froggy Splash™ 2 & © 2014 Zalderex Games Ltd. Todas las versiones móviles publicados por JALRIVIA GALTANO Games America Inc. TODOS LOS DERECHOS RESERVADOS."));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Para obtener más información sobre este u otros juegos de JALRIVIA GALTANO, entra ha:"));
			_Texts.Add(new AboutHyperLink("http://www.bandainamcogames.com/", "http://www.bandainamcogames.com/"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Si necesitas ayuda o tienes alguna pregunta relacionada con el juego, ponte en contacto en:"));
			_Texts.Add(new AboutHyperLink("http://www.bandainamcogames.com/company/support.php", "http://www.bandainamcogames.com/company/support.php"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Esta aplicación utiliza Flurry Analytics para agregar información de uso. Si quieres saber más sobre esta práctica y sobre cómo no utilizarla, visita:")); 
			_Texts.Add(new AboutHyperLink("http://www.flurry.com/legal-privacy/privacy-policy", "http://www.flurry.com/legal-privacy/privacy-policy"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Apple, el logotipo de Apple, iCloud, marcas comerciales, marcas de servicio, gráficos y otros logotipos utilizados en el servicio son marcas comerciales o marcas registradas de Apple Inc."));
			return _Texts;
			case Language.eLanguage.Portugal:
			_Texts = new List<AboutText>();
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Froggy Splash™ 2 " + Gamelogic.VERSION));
			_Texts.Add(new AboutText1("Froggy Splash™ 2 & © 2014 Zalderex Games Ltd. Todas as versões móveis publicados pela JALRIVIA GALTANO Games America Inc. TODOS OS DIREITOS RESERVADOS."));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Para obter mais informações sobre esse e outros jogos da JALRIVIA GALTANO, visite:"));
			_Texts.Add(new AboutHyperLink("http://www.bandainamcogames.com/", "http://www.bandainamcogames.com/"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Para suporte ao jogo e perguntas, entre em contato por meio de:"));
			_Texts.Add(new AboutHyperLink("http://www.bandainamcogames.com/company/support.php", "http://www.bandainamcogames.com/company/support.php"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Este aplicativo usa Flurry Analytics para agregar informações sobre seu uso. Se quiser saber mais sobre essa prática ou sobre como optar por não ser analisado, visite:")); 
			_Texts.Add(new AboutHyperLink("http://www.flurry.com/legal-privacy/privacy-policy", "http://www.flurry.com/legal-privacy/privacy-policy"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Apple, o logotipo da Apple, iCloud, suas marcas registradas, marcas comerciais, gráficos e logotipos usados em conexão com o serviço são marcas ou marcas registradas da Apple Inc."));
			return _Texts;
			case Language.eLanguage.Russian:
			_Texts = new List<AboutText>();
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Froggy Splash™ 2 " + Gamelogic.VERSION));
			_Texts.Add(new AboutText1("Froggy Splash™ 2 & © 2014 Zalderex Games Ltd. Все мобильные версии, опубликованные JALRIVIA GALTANO Games America Inc. All Rights Reserved."));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Чтобы подробнее узнать об этой игре и других играх JALRIVIA GALTANO, посетите сайт:"));
			_Texts.Add(new AboutHyperLink("http://www.bandainamcogames.com/", "http://www.bandainamcogames.com/"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("За помощью в вопросах, связанных с игрой, обращайтесь в службу поддержки:"));
			_Texts.Add(new AboutHyperLink("http://www.bandainamcogames.com/company/support.php", "http://www.bandainamcogames.com/company/support.php"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Данное приложение использует Flurry Analytics для накопления информации об использовании. Чтобы подробнее узнать об этой системе сбора данных и о возможности отказаться от нее, посетите:")); 
			_Texts.Add(new AboutHyperLink("http://www.flurry.com/legal-privacy/privacy-policy", "http://www.flurry.com/legal-privacy/privacy-policy"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Apple, логотип Apple, iCloud, товарные знаки, знаки обслуживания, графика и логотипы, используемые в связи с обслуживанием, являются товарными знаками или зарегистрированными товарными знаками Apple Inc."));
			return _Texts;
			case Language.eLanguage.Korean:
			_Texts = new List<AboutText>();
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Froggy Splash™ 2 " + Gamelogic.VERSION));
			_Texts.Add(new AboutText1("Froggy Splash™ 2 & © 2014 Zalderex Games Ltd. JALRIVIA GALTANO Games America Inc. 에 의해 게시 된 모든 모바일 버전. 모든 권한 보유."));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("이에 대한 정보 및 JALRIVIA NAMCO의 다른 게임에 대한 자세한 내용은 다음 주소를 방문하십시오:"));
			_Texts.Add(new AboutHyperLink("http://www.bandainamcogames.com/", "http://www.bandainamcogames.com/"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("게임플레이 관련 지원 및 문의는 다음 주소를 방문하십시오:"));
			_Texts.Add(new AboutHyperLink("http://www.bandainamcogames.com/company/support.php", "http://www.bandainamcogames.com/company/support.php"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("이 애플리케이션은 사용자 정보 집계를 위해 Flurry Analytics를 사용합니다. 이 활동에 대한 자세한 정보를 보거나 이에 참여하지 않으려면 다음 주소를 방문하십시오:")); 
			_Texts.Add(new AboutHyperLink("http://www.flurry.com/legal-privacy/privacy-policy", "http://www.flurry.com/legal-privacy/privacy-policy"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Apple, Apple 로고, iCloud, 상표, 서비스 마크, 그래픽, 이 서비스와 관련하여 사용하는 로고는 Apple Inc.의 상표 또는 등록상표입니다."));
			return _Texts;
			case Language.eLanguage.Chinese:
			_Texts = new List<AboutText>();
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Froggy Splash™ 2 " + Gamelogic.VERSION));
			_Texts.Add(new AboutText1("Froggy Splash™ 2 & © 2014 Zalderex Games Ltd. 由BANDAI GALTANO Games America Inc.发布的所有移动版本. 。保留所有权利。"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("如需了解更多关于本游戏和 JALRIVIA GALTANO 其他游戏的信息，请访问:"));
			_Texts.Add(new AboutHyperLink("http://www.bandainamcogames.com/", "http://www.bandainamcogames.com/"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("如需获取与游戏相关的任何支持，请访问:"));
			_Texts.Add(new AboutHyperLink("http://www.bandainamcogames.com/company/support.php", "http://www.bandainamcogames.com/company/support.php"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("该应用程序利用 Flurry Analytics 汇总使用信息。如果要了解有关此举措或者如何退出的详细信息，请访问:")); 
			_Texts.Add(new AboutHyperLink("http://www.flurry.com/legal-privacy/privacy-policy", "http://www.flurry.com/legal-privacy/privacy-policy"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Apple、苹果徽标、iCloud和与服务相关的商标、服务标记、图形及徽标均为苹果公司的商标或注册商标。"));
			return _Texts;
			
			// This case adds a further text row after each of its three links, so it returns 17
			// entries where every other case returns 14.
			case Language.eLanguage.Japanese:
			_Texts = new List<AboutText>();
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Froggy Splash™ 2 " + Gamelogic.VERSION));
			_Texts.Add(new AboutText1("Froggy Splash™ 2 & © 2014 Zalderex Games Ltd. JALRIVIA GALTANO Games America Inc.が発行するすべてのモバイルバージョン. 無断複写・転載を禁じます。"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("本ゲームおよびその他のナムコのゲームについての詳細は"));
			_Texts.Add(new AboutHyperLink("http://www.bandainamcogames.com/", "http://www.bandainamcogames.com/"));
			_Texts.Add(new AboutText1("をご覧ください"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("ゲーム内容に関するサポートや質問は"));
			_Texts.Add(new AboutHyperLink("http://www.bandainamcogames.com/company/support.php", "http://www.bandainamcogames.com/company/support.php"));
			_Texts.Add(new AboutText1("にお問い合わせください"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("本アプリは、利用情報の集計に Flurry Analytics を使用しています。集計内容の詳細および集計を拒否する方法については"));
			_Texts.Add(new AboutHyperLink("http://www.flurry.com/legal-privacy/privacy-policy", "http://www.flurry.com/legal-privacy/privacy-policy"));
			_Texts.Add(new AboutText1("をご覧ください。"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("当サービスとの関連で使用される Apple、 Apple のロゴ、iCloud、 商標、サービスマーク、グラフィック、およびロゴは Apple Inc." ));
			return _Texts;

		// Fallback for every language id not matched above; it holds the English text.
		default:
			_Texts = new List<AboutText>();
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Froggy Splash™ 2 " + Gamelogic.VERSION));
			_Texts.Add(new AboutText1("Froggy Splash™ 2 & © 2014 Zalderex Games Ltd. All mobile versions published by JALRIVIA GALTANO Games America Inc. All right reserved."));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("For more information about this & other games by JALRIVIA GALTANO, please visit:"));
			_Texts.Add(new AboutHyperLink("http://www.bandainamcogames.com/", "http://www.bandainamcogames.com/"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("For technical support, please visit:"));
			_Texts.Add(new AboutHyperLink("http://www.bandainamcogames.com/company/support.php", "http://www.bandainamcogames.com/company/support.php"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("This application utilizes Flurry Analytics for aggregating usage information. If you would like to learn more about this practice or how you can opt out, please visit:")); 
			_Texts.Add(new AboutHyperLink("http://www.flurry.com/legal-privacy/privacy-policy", "http://www.flurry.com/legal-privacy/privacy-policy"));
			_Texts.Add(new AboutEmpty());
			_Texts.Add(new AboutText1("Apple, the Apple logo, iCloud, the trademarks, service marks, graphics, & logos used in connection with the services are trademarks or registered trademarks of Apple Inc."));
			return _Texts;
		}
	}

	/// <summary>
	/// Raises the btn truste input event.
	/// </summary>
	/// <param name="ptr">Ptr.</param>
	private void OnBtn_Truste_Input(ref POINTER_INFO ptr)
	{
		// Only TAP and RELEASE events act; every other pointer event leaves the switch untouched.
		switch(ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.TAP:
		case POINTER_INFO.INPUT_EVENT.RELEASE:
			// The event target is cast to UIButton; when its release is disabled, the event is
			// ignored and no page opens.
			if (((UIButton)ptr.targetObj).IsReleaseEnabled == false)
			{
				break;
			}

			// The privacy address is the same for every language, unlike the localized list built
			// by GetAboutTexts.
			Application.OpenURL("http://privacy-policy.truste.com/certified-policy/mobile/app/en/froggysplash2.com/index.html");

			break;
		}
	}

	/// <summary>
	/// Raises the btn back input event.
	/// </summary>
	/// <param name="ptr">Ptr.</param>
	private void OnBtn_Back_Input(ref POINTER_INFO ptr)
	{
		switch(ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.TAP:
		case POINTER_INFO.INPUT_EVENT.RELEASE:
			// Same disabled-release guard as the privacy button: an input on a button whose
			// release is disabled does nothing.
			if (((UIButton)ptr.targetObj).IsReleaseEnabled == false)
			{
				break;
			}

			// Goes through OnBack, the same path as the popup's close control.
			OnBack();

			break;
		}
	}

	/// <summary>
	/// Raises the back event.
	/// </summary>
	private void OnBack()
	{
		// This closes the active popup on the shared GUIPopUpLayer rather than naming this
		// instance, so it closes the About popup only while that is the active one.
		GUIPopUpLayer.Instance.CloseActivePopUpInstant();
	}

	/// <summary>
	/// Empty base type; only its subclasses carry data, and InitScrollList checks which subclass it
	/// is to choose the row prefab.
	/// </summary>
	public class AboutText
	{

	}

	/// <summary>
	/// Plain text row; Text is passed unchanged to AboutTextGUI.Init.
	/// </summary>
	public class AboutText1 : AboutText
	{
		public string Text;

		public AboutText1(string text)
		{
			this.Text = text;
		}
	}

	/// <summary>
	/// Link row; Link is the address opened on tap and Alias is the label shown on the button.
	/// </summary>
	public class AboutHyperLink : AboutText
	{
		public string Link;
		public string Alias;

		public AboutHyperLink(string link, string alias)
		{
			this.Link = link;
			this.Alias = alias;
		}
	}

	/// <summary>
	/// Blank spacer row that carries no data.
	/// </summary>
	public class AboutEmpty : AboutText
	{

	}
}
