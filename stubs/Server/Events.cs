// Stand-in for the game's server (its events): one method per event of the protocol; each reads the named params,
// changes the state and puts every value where the client handler for that event reads it.
using System.Text;
using System.Text.Json.Nodes;

namespace Server;

public class Events
{
	// Copies of Communication.ConstCommunication values (the server does not reference the game).
	const string INVALID_TOKEN = "ERROR: Invalid token key";
	const string INVALID_REQUEST_TYPE = "ERROR: Invalid request type";
	const string INVALID_PARAMS = "ERROR: Invalid params list";
	const string INVALID_USER = "ERROR: Invalid User ID";

	class Fail : Exception { public Fail(string message) : base(message) { } }

	State state;
	Seed seed;
	JsonObject param;
	JsonObject answer;

	Events(State theState, JsonObject theParam, JsonObject theAnswer)
	{
		state = theState;
		seed = theState.seed;
		param = theParam;
		answer = theAnswer;
	}

	/// <summary>data = {"event":E,"data":Base64(UTF-8 JSON of the named params)}; the answer starts with status and message.</summary>
	public static JsonObject Handle(State state, string data, string action, string token)
	{
		JsonObject answer = new JsonObject { ["status"] = "ok", ["message"] = string.Empty };
		try
		{
			if (!state.IsToken(token)) { throw new Fail(INVALID_TOKEN); }
			JsonObject request, param;
			try
			{
				request = JsonNode.Parse(data).AsObject();
				param = JsonNode.Parse(Encoding.UTF8.GetString(Convert.FromBase64String((string)request["data"]))).AsObject();
			}
			catch (Exception) { throw new Fail(INVALID_PARAMS); }
			new Events(state, param, answer).Run((string)request["event"] ?? action);
		}
		catch (Fail fail)
		{
			answer = new JsonObject { ["status"] = "error", ["message"] = fail.Message };
		}
		return answer;
	}

	void Run(string eventName)
	{
		switch (eventName)
		{
			case "cl_get_initial_data": InitialData(); break;
			case "cl_user_create": CreateUser(); break;
			case "cl_get_question_data": state.Page(answer, seed.Questions, state.UserById(S("user_id")), I("offset")); break;
			case "cl_get_personal_question_data": PersonalQuestions(state.UserById(S("user_id")), I("offset")); break;
			case "cl_get_question_details": Details(FindQuestion(), state.UserById(S("user_id"))); break;
			case "cl_add_new_answer": AddAnswer(); break;
			case "cl_like_question": LikeQuestion(); break;
			case "cl_add_new_question": AddQuestion(); break;
			case "cl_get_account_data": AccountData(); break;
			case "cl_get_profile_data": ProfileData(); break;
			case "cl_exchange_coins": ExchangeCoins(); break;
			case "cl_redeem_coins": RedeemPulsa(); break;
			case "cl_redeem_freebies": RedeemFreebie(); break;
			case "cl_update_phone": UpdatePhone(); break;
			case "cl_add_friend": AddFriend(); break;
			case "cl_get_redeemers": Redeemers(); break;
			case "cl_get_level_data": LevelData(); break;
			case "cl_get_full_level_data": FullLevelData(); break;
			case "cl_get_special_level_data": SpecialLevelData(); break;
			case "cl_user_add_answer": QuizScore(); break;
			case "cl_user_answer_special": SpecialAnswer(); break;
			case "cl_user_redeem": RedeemDiamonds(); break;
			case "cl_share_question": ShareQuestion(); break;
			case "cl_add_new_answer_text": AddAnswerText(); break;
			default: throw new Fail(INVALID_REQUEST_TYPE);
		}
	}

	// ------------------------------ params ------------------------------
	string S(string name)
	{
		JsonNode node = param[name];
		if (node == null) { return string.Empty; }
		return node.GetValueKind() == System.Text.Json.JsonValueKind.String ? (string)node : node.ToJsonString();
	}

	int I(string name)
	{
		string text = S(name);
		if (int.TryParse(text, out int value)) { return value; }
		return double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double real) ? (int)real : 0;
	}

	User NeedUser(string name = "user_id")
	{
		User u = name == "fb_id" ? state.UserByFb(S(name)) : state.UserById(S(name));
		if (u == null) { throw new Fail(INVALID_USER); }
		return u;
	}

	Question FindQuestion()
	{
		Question q = seed.Questions.Find(x => x.Id == S("question_id"));
		if (q == null) { throw new Fail("Pertanyaan tidak ditemukan!"); }
		return q;
	}

	static bool IsPhone(string phone) => phone.Length > 6 && phone.StartsWith("08") && phone.All(char.IsAsciiDigit);
	const string WRONG_PHONE = "Pastikan nomor ponsel anda menggunakan nomor ponsel yang berlaku di Indonesia (diawali 08).";

	// ------------------------------ start, users ------------------------------
	void InitialData()
	{
		answer["global_list"] = State.Flat(seed.MaxSpinWithoutVideo, seed.SpinCost, seed.ServerVersion);
		answer["ads_list"] = State.Flat(seed.Ads.ToArray());
		JsonArray categories = new JsonArray(), levels = new JsonArray(), problems = new JsonArray();
		foreach (Category c in seed.Categories)
		{
			State.Add(categories, c.Id, c.Name, c.Desc, c.Special ? 1 : 0);
			State.Add(levels, c.Levels.Count);
			foreach (List<Problem> level in c.Levels) { State.Add(problems, level.Count); }
		}
		answer["category_list"] = categories;
		answer["level_list"] = levels;
		answer["problem_list"] = problems;
		state.Page(answer, seed.Questions, state.UserById(S("user_id")), 0);
		JsonArray banners = new JsonArray();
		foreach (Banner b in seed.Banners) { State.Add(banners, b.Index, b.Title, b.Body, b.Image, b.Url); }
		answer["total_banner"] = seed.Banners.Count;
		answer["banner_list"] = banners;
	}

	/// <summary>Same Facebook id, same user. A typed referral code of another user is applied once and credits that user.</summary>
	void CreateUser()
	{
		string fbId = S("fb_id");
		if (string.IsNullOrEmpty(fbId)) { throw new Fail(INVALID_USER); }
		User u = state.UserByFb(fbId);
		if (u == null)
		{
			u = new User
			{
				Id = state.NextId(seed.Users.Select(x => x.Id)), FbId = fbId, ReferralCode = state.NewReferralCode(),
				Coins = seed.NewUserCoins, Points = seed.NewUserPoints, PageSize = seed.PageSize,
			};
			seed.Users.Add(u);
		}
		if (S("full_name") != string.Empty) { u.FullName = S("full_name"); }
		if (S("email") != string.Empty) { u.Email = S("email"); }
		if (S("birthday") != string.Empty) { u.Birthday = S("birthday"); }
		if (S("gender") != string.Empty) { u.Gender = S("gender"); }
		if (S("avatar_url") != string.Empty) { u.AvatarUrl = S("avatar_url"); }
		if (IsPhone(S("phone"))) { u.Phone = S("phone"); }
		string code = S("referral_code").Trim().ToUpperInvariant();
		if (code != string.Empty && u.ReferrerId == string.Empty)
		{
			User referrer = seed.Users.Find(x => x.ReferralCode == code && x != u);
			if (referrer == null)
			{
				answer["message"] = "Kode referral " + code + " tidak ditemukan.";
			}
			else
			{
				u.ReferrerId = referrer.Id;
				referrer.TotalReferred++;
				referrer.TotalReferredToRedeem++;
				referrer.Coins += seed.ReferralCoins;
				state.CheckAchievements(referrer);
				answer["message"] = "Kode referral dari " + referrer.FullName + " berhasil dipakai.";
			}
		}
		answer["profile"] = state.Profile(u);
	}

	void AddFriend()
	{
		User u = NeedUser();
		User friend = state.UserById(S("friend_user_id"));
		if (friend == null || friend == u) { throw new Fail("Teman tidak ditemukan!"); }
		u.Friends.Add(friend.Id);
		answer["is_friend"] = true;
	}

	// ------------------------------ poll questions ------------------------------
	void PersonalQuestions(User u, int offset)
	{
		state.Page(answer, seed.Questions.FindAll(x => u != null && x.UserId == u.Id), u, offset);
	}

	/// <summary>Question 19/rec and answer 12/rec as ContentManager.UpdateActiveQuestion reads them, plus the totals.</summary>
	void Details(Question q, User u)
	{
		bool answered = u != null && u.Answered.ContainsKey(q.Id);
		JsonArray record = State.Flat(q.Id, q.Title, q.Desc, q.Min, q.Max, q.Answers.Count);
		for (int i = 0; i < 10; i++) { State.Add(record, i < q.Answers.Count ? q.Answers[i] : string.Empty); }
		State.Add(record, q.Date, answered ? 1 : 0, u != null && u.Shared.Contains(q.Id) ? 1 : 0);
		answer["question"] = record;
		JsonArray mine = new JsonArray();
		if (answered)
		{
			State.Add(mine, q.Id + "-" + u.Id, u.FullName);
			State.Add(mine, u.Answered[q.Id].Cast<object>().ToArray());
		}
		answer["answers"] = mine;
		answer["total_answer"] = q.Votes.Sum();
		for (int i = 0; i < 10; i++) { answer["total_answer" + (i + 1)] = q.Votes[i]; }
		answer["is_liked"] = u != null && u.Liked.Contains(q.Id);
	}

	/// <summary>A user answers a question once, picking between min and max of its options; the reward is coins.</summary>
	void AddAnswer()
	{
		User u = NeedUser();
		Question q = FindQuestion();
		if (u.Answered.ContainsKey(q.Id)) { throw new Fail("Anda sudah menjawab pertanyaan ini!"); }
		List<int> picks = Enumerable.Range(1, 10).Select(i => S("answer" + i) == "1" && i <= q.Answers.Count ? 1 : 0).ToList();
		int count = picks.Sum();
		if (count < q.Min || count > q.Max)
		{
			throw new Fail(q.Min == q.Max ? "Anda harus memilih " + q.Min + " jawaban!"
				: "Anda harus memilih " + q.Min + " sampai " + q.Max + " jawaban!");
		}
		for (int i = 0; i < 10; i++) { q.Votes[i] += picks[i]; }
		q.Voters++;
		u.Answered[q.Id] = picks;
		u.Coins += q.Reward;
		u.Exp += seed.ExpPerAnswer;
		state.CheckAchievements(u);
		Details(q, u);
		answer["profile"] = state.Profile(u);
		answer["message"] = "Terima kasih! Anda mendapatkan " + State.Display(q.Reward) + " koin.";
	}

	void LikeQuestion()
	{
		User u = NeedUser();
		Question q = FindQuestion();
		if (!u.Liked.Remove(q.Id)) { u.Liked.Add(q.Id); }
		answer["is_liked"] = u.Liked.Contains(q.Id);
	}

	void AddQuestion()
	{
		User u = NeedUser();
		string title = S("title").Trim(), desc = S("desc").Trim();
		if (title == string.Empty || desc == string.Empty) { throw new Fail("Judul dan pesan harus diisi!"); }
		if (title.Length < 11 || desc.Length < 25) { throw new Fail("Judul atau pesan terlalu pendek!"); }
		seed.Questions.Insert(0, new Question
		{
			Id = state.NextId(seed.Questions.Select(x => x.Id)), UserId = u.Id, Username = u.FullName, Title = title, Desc = desc,
			Date = DateTime.UtcNow.AddHours(7).ToString("yyyy-MM-dd"), Answers = new List<string>(seed.NewQuestionAnswers),
			Reward = seed.NewQuestionReward, Votes = Enumerable.Repeat(0, 10).ToList(),
		});
		state.CheckAchievements(u);
		answer["message"] = "Pertanyaan anda sudah dikirim dan bisa dijawab oleh semua pemain.";
	}

	/// <summary>A typed answer (NewAnswerManager): at least 10 characters, kept with the question.</summary>
	void AddAnswerText()
	{
		User u = NeedUser();
		Question q = FindQuestion();
		string text = S("answer").Trim();
		if (text.Length < 10) { throw new Fail(text == string.Empty ? "Jawaban tidak boleh kosong!" : "Jawaban terlalu pendek!"); }
		q.TextAnswers.Add([u.Id, text]);
		answer["message"] = "Jawaban anda sudah dikirim. Terima kasih!";
	}

	void ShareQuestion()
	{
		User u = NeedUser();
		Question q = FindQuestion();
		if (!u.Shared.Add(q.Id)) { throw new Fail("Anda sudah mendapatkan koin untuk membagikan pertanyaan ini."); }
		u.Coins += seed.ShareCoins;
		answer["profile"] = state.Profile(u);
		answer["message"] = "Terima kasih sudah membagikan! Anda mendapatkan " + State.Display(seed.ShareCoins) + " koin.";
	}

	// ------------------------------ account and profile ------------------------------
	void AccountData()
	{
		User u = NeedUser();
		PersonalQuestions(u, 0);
		answer["achievement_list"] = state.Achievements(u);
		JsonArray popups = new JsonArray();
		foreach (string[] popup in u.Popups) { popups.Add(new JsonObject { ["name"] = popup[0], ["body"] = popup[1] }); }
		u.Popups.Clear();
		answer["redeem_achievement_list"] = popups;
	}

	void ProfileData()
	{
		User u = state.UserById(S("user_id"));
		if (u != null)
		{
			answer["profile"] = state.Profile(u);
			answer["history_list"] = state.History(u);
		}
		answer["wheel_numbers"] = State.Flat(seed.WheelNumbers.Cast<object>().ToArray());
		string[] types = ["ads", "rate", "facebook", "instagram", "twitter", "youtube"];
		JsonArray freebies = new JsonArray();
		foreach (Freebie f in seed.Freebies)
		{
			State.Add(freebies, f.Id, f.Name);
			State.Add(freebies, types.Select(t => (object)(t == f.Type ? f.Amount : 0)).ToArray());
			State.Add(freebies, f.Account, f.Repeatable ? 1 : 0);
		}
		answer["freebies_list"] = freebies;
	}

	/// <summary>
	/// (0,0): a spin paid with spin cost coins. (0,1): the spin whose video could not be shown, paid; it still counts as one
	/// without video, so its answer tells the game that the video is still to come. (1,0): a watched video; if it stood in for a spin (the user's spin count reached the
	/// maximum, as ExchangePulsaManager.ClickSpin decides) the spin is free, otherwise the video pays the watch-ad coins
	/// and target is -1. A spin adds the prize of a random wheel slot to the points and returns that slot as target.
	/// </summary>
	void ExchangeCoins()
	{
		User u = NeedUser();
		bool watchedAd = I("is_watch_ad") == 1, noVideo = I("is_no_video") == 1;
		answer["target"] = -1;
		if (watchedAd && u.NumSpin + 1 < seed.MaxSpinWithoutVideo)
		{
			int coins = seed.Freebies.Find(x => x.Type == "ads")?.Amount ?? 0;
			u.Coins += coins;
			answer["message"] = "Terima kasih sudah menonton! Anda mendapatkan " + State.Display(coins) + " koin.";
		}
		else
		{
			if (!watchedAd)
			{
				if (u.Coins < seed.SpinCost) { throw new Fail("Anda tidak memiliki koin yang cukup untuk mendapatkan pulsa (" + seed.SpinCost + " koin)!"); }
				u.Coins -= seed.SpinCost;
			}
			u.NumSpin = watchedAd ? 0 : u.NumSpin + 1;
			int target = seed.WheelNumbers.Count > 0 ? state.random.Next(seed.WheelNumbers.Count) : 0;
			int prize = seed.WheelNumbers.Count > 0 ? seed.WheelNumbers[target] : 0;
			u.Points += prize;
			answer["target"] = target;
			answer["message"] = "Anda mendapatkan " + State.Display(prize) + " pulsa!";
		}
		answer["profile"] = state.Profile(u);
	}

	/// <summary>Points are traded for phone credit by the largest tier the points reach (100,000 / 50,000 / 25,000 / 10,000).</summary>
	void RedeemPulsa()
	{
		User u = NeedUser();
		if (!IsPhone(u.Phone)) { throw new Fail("Silahkan masukkan nomor ponsel anda terlebih dahulu!"); }
		int tier = seed.PulsaTiers.Where(x => x <= u.Points).DefaultIfEmpty(0).Max();
		if (tier <= 0)
		{
			throw new Fail("Anda tidak memiliki pulsa yang cukup untuk ditukar (minimum " + State.Display(seed.PulsaTiers.DefaultIfEmpty(0).Min()) + "). Silahkan kumpulkan lebih banyak dulu!");
		}
		u.Points -= tier;
		state.AddHistory(u, "redeem_pulsa", "Pulsa " + State.Display(tier), u.Phone, tier);
		seed.Redeemers.Insert(0, new Redeemer { Name = u.FullName, Username = u.Phone, Voucher = "Pulsa " + State.Display(tier) });
		answer["profile"] = state.Profile(u);
		answer["history_list"] = state.History(u);
		answer["message"] = "Pulsa " + State.Display(tier) + " akan segera dikirim ke nomor " + u.Phone + ".";
	}

	void RedeemFreebie()
	{
		User u = NeedUser();
		Freebie f = seed.Freebies.Find(x => x.Id == S("freebie_id"));
		if (f == null) { throw new Fail("Hadiah tidak ditemukan!"); }
		if (!f.Repeatable && u.Freebies.Contains(f.Id)) { throw new Fail("Anda sudah mendapatkan koin dari " + f.Name + "."); }
		u.Freebies.Add(f.Id);
		u.Coins += f.Amount;
		answer["profile"] = state.Profile(u);
		answer["message"] = "Anda mendapatkan " + State.Display(f.Amount) + " koin dari " + f.Name + "!";
	}

	void UpdatePhone()
	{
		User u = NeedUser();
		string phone = S("phone").Trim();
		if (!IsPhone(phone)) { throw new Fail(WRONG_PHONE); }
		u.Phone = phone;
		answer["profile"] = state.Profile(u);
		answer["message"] = "Nomor ponsel anda sudah disimpan: " + phone + ".";
	}

	/// <summary>The special keypad: the user's diamonds (from special answers) are redeemed to the typed phone number.</summary>
	void RedeemDiamonds()
	{
		User u = NeedUser();
		string phone = S("phone").Trim();
		if (!IsPhone(phone)) { throw new Fail(WRONG_PHONE); }
		if (u.Diamonds <= 0) { throw new Fail("Anda belum memiliki diamond untuk ditukar. Jawab kuis berhadiah dulu!"); }
		int diamonds = u.Diamonds;
		u.Diamonds = 0;
		state.AddHistory(u, "redeem_diamond", State.Display(diamonds) + " Diamond", phone, diamonds);
		seed.Redeemers.Insert(0, new Redeemer { Name = u.FullName, Username = phone, Voucher = State.Display(diamonds) + " Diamond" });
		answer["profile"] = state.Profile(u);
		answer["message"] = State.Display(diamonds) + " diamond anda sedang ditukar dan hadiahnya dikirim ke nomor " + phone + ".";
	}

	void Redeemers()
	{
		JsonArray list = new JsonArray();
		foreach (Redeemer r in seed.Redeemers) { State.Add(list, r.Name, r.Username.Length >= 4 ? r.Username : r.Username.PadRight(4, '0'), r.Voucher); }
		answer["redeemers_list"] = list;
	}

	// ------------------------------ quiz ------------------------------
	(Category, List<Problem>) FindLevel()
	{
		Category c = seed.Categories.Find(x => x.Id == I("type_id"));
		int level = I("level");
		if (c == null || level < 1 || level > c.Levels.Count) { throw new Fail("Level tidak ditemukan!"); }
		answer["type_id"] = c.Id;
		answer["level"] = level;
		return (c, c.Levels[level - 1]);
	}

	Problem FindProblem()
	{
		(Category c, List<Problem> problems) = FindLevel();
		int number = I("problem");
		if (number < 1 || number > problems.Count) { throw new Fail("Soal tidak ditemukan!"); }
		answer["problem"] = number;
		return problems[number - 1];
	}

	(Category, Problem) FindContent()
	{
		foreach (Category c in seed.Categories)
		{
			foreach (Problem p in c.Levels.SelectMany(x => x))
			{
				if (p.Id == S("content_id")) { return (c, p); }
			}
		}
		throw new Fail("Soal tidak ditemukan!");
	}

	/// <summary>4/rec for ContentManager.UpdateQuestionData: id, icon (lands in iconUrl), question text (lands in question), multiple choice.</summary>
	void LevelData()
	{
		JsonArray list = new JsonArray();
		foreach (Problem p in FindLevel().Item2) { State.Add(list, p.Id, p.Icon, p.Question, p.Mc ? 1 : 0); }
		answer["problem_list"] = list;
	}

	/// <summary>15/rec placed where QuestionDetailsManager.UpdateQuestionDetails puts them (answerUrl, answer, answerDetails, hints, 6 choices, points).</summary>
	void FullLevelData()
	{
		Problem p = FindProblem();
		JsonArray record = State.Flat(p.Id, p.AnswerImage, p.Answer, p.Details, p.Hint1, p.Hint2);
		for (int i = 0; i < 6; i++) { State.Add(record, i < p.Choices.Count ? p.Choices[i] : string.Empty); }
		State.Add(record, p.Max, p.Min, p.Pct);
		answer["problem_list"] = record;
	}

	int TotalSpecialAnswered(Problem p) => seed.Users.Count(x => x.Special.Contains(p.Id));

	/// <summary>5/rec: content id, total answered (users who answered it right), the user's diamonds, hint 1, hint 2.</summary>
	void SpecialLevelData()
	{
		Problem p = FindProblem();
		User u = state.UserByFb(S("fb_id"));
		answer["problem_list"] = State.Flat(p.Id, TotalSpecialAnswered(p), u?.Diamonds ?? 0, p.Hint1, p.Hint2);
	}

	/// <summary>The quiz score is added to the points once per problem (at most the problem's maximum).</summary>
	void QuizScore()
	{
		User u = NeedUser("fb_id");
		Problem p = FindContent().Item2;
		if (u.Quiz.Add(p.Id))
		{
			u.Points += Math.Clamp(I("score"), 0, p.Max);
			u.Exp += seed.ExpPerQuiz;
			state.CheckAchievements(u);
		}
		answer["profile"] = state.Profile(u);
	}

	/// <summary>
	/// A right answer earns the problem's maximum as diamonds once. 9/rec for UpdateSpecialAnswer: id, content id, question,
	/// total answered, the user's diamonds, answer image (lands in answerUrl), right answer (lands in answer), details, score.
	/// </summary>
	void SpecialAnswer()
	{
		User u = NeedUser("fb_id");
		(Category c, Problem p) = FindContent();
		if (string.Compare(S("answer").Trim(), p.Answer.Trim(), StringComparison.OrdinalIgnoreCase) != 0)
		{
			throw new Fail("Jawaban yang anda input kurang tepat. Silahkan coba lagi!");
		}
		int previous = u.Diamonds;
		if (u.Special.Add(p.Id))
		{
			u.Diamonds += p.Max;
			u.Exp += seed.ExpPerQuiz;
			state.CheckAchievements(u);
		}
		answer["total_answered"] = TotalSpecialAnswered(p);
		answer["prev_point"] = previous;
		answer["answer_list"] = State.Flat(p.Id + "-" + u.Id, p.Id, p.Question, TotalSpecialAnswered(p), u.Diamonds, p.AnswerImage, p.Answer, p.Details, p.Max);
		answer["profile"] = state.Profile(u);
	}
}
