# Writes the master-data tables (data/database/*.json) in the plainest working form.
# Run: python3 data/generate.py
import json, os
here = os.path.dirname(os.path.abspath(__file__))
casts = [("ID_1", "Rui", "#ff6699"), ("ID_2", "Suzuka", "#66ccff"), ("ID_3", "Hana", "#ffcc33"), ("ID_4", "Shizuku", "#99ff99")]
types = ["バランス", "頭脳", "体力"]
t = {}
t["Casts"] = [dict(ID=i, Name=n, Enable=True, ColorCode=c) for i, n, c in casts]
t["CastStills"] = [dict(ID="%s_%d" % (i, ch), CastID=i, Chapter=ch, FileName="%s_%d" % (i, ch), IsSpecial=False) for i, _, _ in casts for ch in range(1, 11)] + \
    [dict(ID="%s_S" % i, CastID=i, Chapter=1, FileName="%s_S" % i, IsSpecial=True) for i, _, _ in casts]
t["CastQuestions"] = [dict(ID="Q%d" % q, Value=v) for q, v in enumerate(["Birthday", "Hobby", "Favourite drink"], 1)]
t["CastProfiles"] = [dict(ID="%s_Q%d" % (i, q), CastID=i, QuestionID="Q%d" % q, Answer="%s answer %d" % (n, q)) for i, n, _ in casts for q in range(1, 4)]
t["CastAvatars"] = [dict(ID="Default_" + ty, PresentID=ty, Type=ty, Default=True) for ty in ["Dress", "Accessory"]] + \
    [dict(ID="A%d" % k, PresentID="ID_%d" % (10 + k), Type=ty, Default=False) for k, ty in enumerate(["Dress", "Dress", "Accessory", "Accessory"], 1)]
chars = ["ID_%d" % k for k in range(1, 13)] + ["ID_28"]
t["Characters"] = [dict(ID=c, Rare=1 + k % 4, Name="Staff %s" % c, Type=types[k % 3], Description="Staff member %s" % c, Skill="Work bonus") for k, c in enumerate(chars)]
t["CharacterLevels"] = [dict([("ID", c)] + [("Level_%d" % lv, round(0.05 * lv, 2)) for lv in range(1, 11)]) for c in chars]
messages = {"Home": ["Default"], "Gacha": ["Default", "Adsense", "Adsensed"], "Slot": ["Empty", "Finish", "Adsense"],
            "CabaretClubTalk": ["Finish", "Adsense"], "Casino": ["Default", "Inactive", "Release1000", "Release10000", "Empty", "Finish"],
            "Shop": ["Default"], "Work": ["Default"]}
t["CharacterMessage"] = [dict(ID="%s_%s" % (s, k), Scene=s, Key=k, CharacterName="Yui", CharacterPost="Manager", Message="<name>, %s %s." % (s, k)) for s, ks in messages.items() for k in ks]
t["Dias"] = [dict(ID="ID_%d" % k, Count=c, FreeCount=0, Price=p, Identifier="credit_%d" % c, Special=k == 1, Description="%d credits" % c) for k, (c, p) in enumerate([(5, 120), (30, 600), (70, 1200)], 1)]
# Credits come from billing and rewards, not from the item shop.
items = [("Ticket recovery", 1, 3), ("Time smooth", 1, 1), ("Boys mediator", 1, 5), ("Slot auto play", 1, 5), ("Gacha ticket", 1, 2), ("Credit", 1, 0), ("Money", 1, 0), ("Movie reward", 1, 0)]
t["Items"] = [dict(ID="ID_%d" % k, Name=n, Description=n, UseDescription=n, Value=v, Dia=d, ShopEnable=n != "Credit", Limit=0) for k, (n, v, d) in enumerate(items, 1)]
t["LoginBonus"] = [dict(ID="ID_%d" % d, Days=d, ItemID="ID_%d" % [5, 2, 1, 5, 4, 2, 3][d - 1], Value=1 + d // 3) for d in range(1, 8)]
t["MoneyItems"] = [dict(ID="ID_%d" % lv, Level=lv, Value=lv * 2, Money=lv * 5000, Rate=100) for lv in range(1, 6)]
t["Notifications"] = [dict(ID="%s_%d" % (i, d), CastID=i, Days=d, Message="%s misses you." % n) for i, n, _ in casts for d in (1, 3)]
t["Orders"] = [dict(ID="ID_%d" % k, Type=ty, Point=5 * k, Name="%s %d" % (ty, k), Money=500 * k, Releases=[ch >= k for ch in range(1, 11)]) for k, ty in enumerate(["ドリンク", "フード", "ドリンク", "フード"], 1)]
t["Presents"] = [dict(ID="ID_%d" % k, Name="Gift %d" % k, Description="A gift", Dia=d, Money=m, Count=1, IsAvatar=False) for k, (d, m) in enumerate([(0, 1000), (0, 3000), (3, 0)], 1)] + \
    [dict(ID="ID_%d" % (10 + k), Name="Avatar %d" % k, Description="An avatar", Dia=5, Money=20000, Count=1, IsAvatar=True) for k in range(1, 5)]
t["ScenarioLevels"] = [dict(Level=lv, Chapter=(lv - 1) // 3 + 1, EP=(lv - 1) % 3 + 1, Point=lv * 20, Love=lv * 20) for lv in range(1, 31)]
effects = [("E_Lamp", "Lamp", "Blink"), ("E_GoGoOn", "GoGo", "Gogo_On"), ("E_GoGoOff", "GoGo", "Gogo_Off"), ("E_Start", "Spine", "Start"), ("E_BigStart", "Spine", "BigStart"), ("E_BigSeven", "Spine", "BigSeven")]
t["SlotEffects"] = [dict(ID=i, Type=ty, Value=v) for i, ty, v in effects]
t["SlotStagings"] = [dict(ID="S_Normal", Start=["E_Start"], Stop1=[], Stop2=[], Stop3=[], AllStop=["E_Lamp"]),
                     dict(ID="S_Big", Start=["E_Start", "E_GoGoOn"], Stop1=["E_BigStart"], Stop2=[], Stop3=["E_BigSeven"], AllStop=["E_GoGoOff"])]
patterns = [("Empty", 0, 60), ("Ticket", 0, 8), ("Yui", 2, 12), ("FootStamp", 3, 8), ("Cherry", 4, 6), ("BlownCat", 5, 4), ("Bar", 10, 1.5), ("Seven", 30, 0.5)]
t["SlotPatterns"] = [dict(ID="P_" + ty, Type=ty, Payout=pay, Stagings=["S_Big"] if ty in ("Bar", "Seven") else ["S_Normal"]) for ty, pay, _ in patterns]
t["SlotRates"] = [dict(ID="R_" + ty, Type=ty, Rate_100=w, Rate_1000=w, Rate_10000=w) for ty, _, w in patterns]
t["TextADs"] = [dict(ID="ID_1", Message="Thank you for playing.", URL="")]
t["Works"] = [dict(ID="ID_%d" % k, Name="Work %d" % k, Type=types[k % 3], Money=1000 * k, Minute=30 * k, Chapter=k, Level=k) for k in range(1, 6)]
for name, rows in t.items():
    with open(os.path.join(here, "database", name + ".json"), "w") as f:
        json.dump({name + "Row": rows}, f, ensure_ascii=False, indent=0)
with open(os.path.join(here, "database", "Version.txt"), "w") as f:
    f.write("1")
with open(os.path.join(here, "banners", "banners.json"), "w") as f:
    json.dump([{"image": "", "url": "http://localhost/"}], f)
print(len(t), "tables")
