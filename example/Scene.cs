// The example start, scene part: builds in code what the game's Unity scene and prefabs would hold (the engine's
// part of loading a scene). One root with a child per always-present manager, plus the prefabs that the managers'
// fields name, kept under an inactive "Prefabs" holder so they never wake. Widget references are filled by one
// reflective routine; rows, colours, costs, file names and wheel prizes are set explicitly in Configure.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Example
{
	public static class Scene
	{
		// Order matters: Awake runs in hierarchy order (UserManager before ContentManager, TopBarManager before
		// HomeManager; Start follows the same order, so
		// AdmobManager has made its banner before AdWrapperManager.Start loads an interstitial).
		static readonly Type[] managerTypes = {
			typeof(GlobalManager), typeof(ServerManager), typeof(UserManager), typeof(MiscHelper), typeof(ContentManager),
			typeof(MenuManager), typeof(TopBarManager), typeof(HomeManager), typeof(SideBarManager), typeof(PopUpManager),
			typeof(HeaderBannerManager), typeof(FacebookManager), typeof(SocialMediaManager), typeof(AdmobManager),
			typeof(FBAudienceNetwork), typeof(AdWrapperManager), typeof(ImageManager) };

		// Prefab field name -> the component its root carries (what GetComponent is asked for on the copies);
		// a name missing here (fields nothing instantiates) gives an empty prefab.
		static readonly Dictionary<string, Type> prefabKinds = new Dictionary<string, Type> {
			{ "prefabMainMenu", typeof(MainMenuItemHelper) },
			{ "prefabMainMenuQuestion", typeof(MenuQuestionItem) },
			{ "prefabMainMenuPage", typeof(MenuQuestionPage) },
			{ "prefabQuestionMenuDetails", typeof(QuestionItemDetailsManager) },
			{ "prefabQuestionMenuPage", typeof(QuestionPageManager) },
			{ "prefabQuestionMenuReplies", typeof(QuestionDetailsReplyItem) },
			{ "prefabQuestionMenuReplyBars", typeof(QuestionAnswerItemBar) },
			{ "prefabQuestionMenuSubmit", typeof(QuestionAnswerItem) },
			{ "prefabNewQuestion", typeof(NewQuestionManager) },
			{ "prefabNewAnswer", typeof(NewAnswerManager) },
			{ "prefabSubMenu", typeof(SubMenuItemHelper) },
			{ "prefabQuestionMenu", typeof(QuestionMenuItemHelper) },
			{ "prefabSubMenuSpecialHeader", typeof(SpecialMenuManager) },
			{ "prefabLogin", typeof(LoginManager) },
			{ "prefabAccountMenu", typeof(AccountMenuManager) },
			{ "prefabProfileMenu", typeof(ProfileMenuManager) },
			{ "prefabQuestionDetails", typeof(QuestionDetailsManager) },
			{ "prefabAchievementItemSet", typeof(AchievementItem) },
			{ "prefabQuestionItemSet", typeof(MenuQuestionItem) },
			{ "prefabQuestionPage", typeof(MenuQuestionPage) },
			{ "prefabFreebiesItemSet", typeof(FreebiesManager) },
		};

		const int MaxDepth = 4;
		static Dictionary<Type, Component> managers;
		static Dictionary<string, GameObject> prefabs;
		static Transform prefabHolder;

		/// <summary>Builds the scene inactive, fills it, then activates the root (so every field is set before Awake).</summary>
		public static GameObject Build()
		{
			GameObject root = new GameObject("Scene");
			root.SetActive(false);
			managers = new Dictionary<Type, Component>();
			prefabs = new Dictionary<string, GameObject>();
			foreach (Type t in managerTypes) managers[t] = Child(root.transform, t.Name).AddComponent(t);
			prefabHolder = Child(root.transform, "Prefabs").transform;
			prefabHolder.gameObject.SetActive(false);
			foreach (Type t in managerTypes) { Fill(managers[t], 0); Configure(managers[t]); }
			root.SetActive(true);
			return root;
		}

		/// <summary>True for the prefab templates (under the inactive holder), which taps must not reach.</summary>
		internal static bool IsPrefab(GameObject g)
		{
			for (Transform t = g.transform; t != null; t = t.parent)
				if (t == prefabHolder) return true;
			return false;
		}

		static GameObject Child(Transform parent, string name)
		{
			GameObject g = new GameObject(name);
			g.transform.SetParent(parent);
			return g;
		}

		static Component Make(GameObject g, Type t, int depth)
		{
			Component c = g.AddComponent(t);
			if (depth < MaxDepth) Fill(c, depth);
			Configure(c);
			return c;
		}

		static GameObject Prefab(string field)
		{
			GameObject p;
			if (prefabs.TryGetValue(field, out p)) return p;
			p = Child(prefabHolder, field.Substring("prefab".Length));
			prefabs[field] = p;
			Type kind;
			if (prefabKinds.TryGetValue(field, out kind)) Make(p, kind, 0);
			return p;
		}

		/// <summary>
		/// What the scene's inspector would hold: every public instance field that is still null and holds a
		/// GameObject or a component gets a child named after the field (prefab* fields: a prefab under the holder;
		/// always-present manager types: that manager; arrays of components: empty unless Configure sets rows).
		/// Fields named active* are runtime state and stay null.
		/// </summary>
		static void Fill(Component c, int depth)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				Type t = f.FieldType;
				if (f.IsInitOnly || f.GetValue(c) != null || f.Name.StartsWith("active")) continue;
				Component m;
				if (t == typeof(GameObject))
					f.SetValue(c, f.Name.StartsWith("prefab") ? Prefab(f.Name) : Child(c.transform, f.Name));
				else if (t == typeof(Transform))
					f.SetValue(c, Child(c.transform, f.Name).transform);
				else if (t.IsArray && typeof(Component).IsAssignableFrom(t.GetElementType()))
					f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract) continue;
				else if (managers.TryGetValue(t, out m))
					f.SetValue(c, m);
				else
					f.SetValue(c, Make(Child(c.transform, f.Name), t, depth + 1));
			}
		}

		/// <summary>n rows of T under a holder child (with the holder's own component, e.g. a wrap content).</summary>
		static T[] Rows<T>(Component owner, string name, int n, Type holderKind = null) where T : Component
		{
			GameObject holder = Child(owner.transform, name);
			if (holderKind != null) holder.AddComponent(holderKind);
			T[] rows = new T[n];
			for (int i = 0; i < n; i++) rows[i] = (T)Make(Child(holder.transform, name + i), typeof(T), 1);
			return rows;
		}

		/// <summary>A home category button (under goMainMenu, outside the rebuilt question table) for a seeded category.</summary>
		static void Category(HomeManager h, string id, string title, string subtitle)
		{
			MainMenuItemHelper m = (MainMenuItemHelper)Make(Child(h.goMainMenu.transform, "category" + id), typeof(MainMenuItemHelper), 1);
			m.id = id;
			m.textTitle.text = title;
			m.textSubtitle.text = subtitle;
		}

		static GameObject[] Objects(Component owner, string name, int n)
		{
			GameObject holder = Child(owner.transform, name);
			GameObject[] rows = new GameObject[n];
			for (int i = 0; i < n; i++) rows[i] = Child(holder.transform, name + i);
			return rows;
		}

		static Color[] Palette(int n)
		{
			Color[] all = {
				new Color(0.95f, 0.33f, 0.31f, 1f), new Color(0.26f, 0.65f, 0.96f, 1f), new Color(0.40f, 0.73f, 0.42f, 1f),
				new Color(1f, 0.76f, 0.03f, 1f), new Color(0.67f, 0.28f, 0.74f, 1f) };
			Color[] result = new Color[n];
			for (int i = 0; i < n; i++) result[i] = all[i % all.Length];
			return result;
		}

		/// <summary>The explicit values a designer would have typed into the inspector.</summary>
		static void Configure(Component c)
		{
			switch (c)
			{
				case GlobalManager g:
					g.appName = "Bola Hadiah - Pulsa Gratis";
					g.maxDefaultQuestionNumber = 10;
					g.maxDefaultRepliesNumber = 10;
					g.spinCost = 100;
					break;
				case UserManager u:
					u.saveFile = "user.txt";
					u.saveDataFile = "content.txt";
					u.maxUsernameLength = 12;
					u.hintCost = 10;
					u.multipleChoiceCost = 20;
					u.levelAccessCost = 50;
					break;
				case HomeManager h:
					h.answerProgressBarColor = new List<Color>(Palette(10));
					h.tableMainMenu.transform.SetParent(h.goMainMenu.transform);
					h.textPage.transform.SetParent(h.goMainMenu.transform);
					Category(h, "1", "Kuis Bola", "Tebak pemain, klub dan stadion");
					Category(h, "2", "Kuis Berhadiah", "Jawab soal spesial dan kumpulkan diamond");
					h.itemList = new List<HomeItemHelper>(Rows<HomeItemHelper>(h, "itemList", 3, typeof(HomeWrapContent)));
					break;
				case SideBarManager s:
					s.displaySpeed = 0.3f;
					break;
				case AdWrapperManager a:
					a.minShowAdSecond = 120;
					a.maxShowAdSecond = 300;
					break;
				case AdmobManager a:
					a.maxTimeToLoadBannerAd = a.maxTimeToLoadInterstitialAd = a.maxTimeToLoadNativeAd = a.maxTimeToLoadCustomNativeAd = 30;
					break;
				case AccountMenuManager a:
					a.colorAchievementTop = Palette(3);
					a.colorAchievementBottom = Palette(3);
					a.tableQuestionMenu.transform.SetParent(a.accountQuestionManager.transform);
					a.tableAchievementMenu.transform.SetParent(a.accountAchievementManager.transform);
					break;
				case ProfileMenuManager p:
					p.colorFreebiesTop = Palette(3);
					p.colorFreebiesBottom = Palette(3);
					p.tableFreebiesMenu.transform.SetParent(p.extraCoinsManager.transform);
					p.textWatchAdName.transform.SetParent(p.extraCoinsManager.transform);
					p.textWatchAdAmount.transform.SetParent(p.extraCoinsManager.transform);
					break;
				case ScoreManager s:
					// The history rows (ProfileMenuManager.UpdateScore): a fixed pool, no top-scorer wrap content over them.
					s.itemHelper = Rows<ScoreItem>(s, "itemHelper", 10);
					break;
				case SpecialMenuWinnersManager w:
					w.itemHelper = Rows<SpecialMenuWinnersItem>(w, "itemHelper", 10, typeof(SpecialMenuWinnersWrapContent));
					break;
				case ExchangePulsaManager e:
					Make(e.spriteWheel.gameObject, typeof(SpinWheel), 1);
					break;
				case SpinWheel w:
					w.prize = new List<int> { 1000, 50, 500, 100, 2000, 25, 250, 5000 };
					w.textPrize = Rows<UILabel>(w, "textPrize", w.prize.Count);
					for (int i = 0; i < w.prize.Count; i++) w.textPrize[i].text = w.prize[i].ToString();
					w.animationCurves = new List<AnimationCurve> {
						new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.6f, 0.9f), new Keyframe(1f, 1f)),
						new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.4f, 0.7f), new Keyframe(1f, 1f)) };
					w.maxSpinningSpeed = 720;
					break;
				case QuestionDetailsManager q:
					q.selectedHintTextColor = new Color(1f, 0.76f, 0.03f, 1f);
					q.inactiveHintTextColor = new Color(0.6f, 0.6f, 0.6f, 1f);
					break;
				case QuestionManager q:
					q.textHint = Rows<UILabel>(q, "textHint", 2);
					q.textOptionHint = Rows<UILabel>(q, "textOptionHint", 2);
					q.goHints = Objects(q, "goHints", 2);
					q.itemChoice = Rows<QuestionChoiceItem>(q, "itemChoice", 6);
					q.itemChoice[0].transform.parent.SetParent(q.goMultipleChoices.transform);
					q.multipleChoiceSprites = Rows<UISprite>(q, "multipleChoiceSprites", 6);
					break;
			}
		}
	}
}
