/*
 * Holds the combat-wide static state in CD and the routines that act on it. The state covers the
 * actor, band, projectile and aura lists, targeting flags, timers and HP panel widgets. The
 * routines handle mouse and space-key input for orders and for targeted spells or items, a hover
 * tooltip comparing one selected character with an enemy, the selection and target circles,
 * projectile updates and sight-blocker transparency. After combat, XPforBands and RewardFromBands
 * turn the killed-band lists into party XP and a treasure reward, and ActivateActors rebuilds
 * ActiveList from the party, summons, map characters and acting bands. Cam keeps a look point with
 * yaw, pitch and distance, and on each Update places the Unity camera from them.
 */
namespace ZaldaLio {
  using System.Collections.Generic;
  using UnityEngine;

  public static class CD {

    public static Cam cam;
    /// <summary>
    /// Created once by MakeTargetBase. PlaceTargetBase and UpdateTargetBase use it without a null
    /// check, so MakeTargetBase must run first; HideTargetBase does check for null.
    /// </summary>
    public static GameObject TargetBaseGO;
    public static bool CombatFeedback;
    public static bool PartyStuck;
    public static bool EnemiesStuck;
    /// <summary>
    /// Age of the current target marker. UpdateTargetBase advances it by time.AppSpeed2,
    /// PlaceTargetBase resets it to 0, and the marker hides once it passes 150.
    /// </summary>
    public static float TargetBaseTime;
    public static bool TargetSpellMode;
    /// <summary>
    /// Copy of the pending player action's AskedTargetType, made by DisplaySelectCircle; it is 0
    /// when no action is pending, and 1, 2, 3 and 6 change how the circles are placed.
    /// </summary>
    public static int TargetMode;

    public static Actor TargetForBase;
    public static Actor BandActor;

    /// <summary>
    /// Divisor in the attack-time estimate of DisplayCharacterInfo, so a lower value shows longer
    /// attack times.
    /// </summary>
    public static float CombatSpeed = 0.44f;
    public static float TraitPerPower = 0.06f;
    public static float StatPerPower = 0.18f;
    public static float Effectx3PerPower = 0.08f;

    /// <summary>
    /// ActorsList is the default search set for FindNearestActor, FindNearestActorAny and CheckTBS,
    /// while ActiveList is rebuilt from scratch by ActivateActors.
    /// </summary>
    public static BetterList<Actor> ActorsList = new BetterList<Actor>();
    public static BetterList<Actor> ActiveList = new BetterList<Actor>();
    public static BetterList<Actor> SummonnedList = new BetterList<Actor>();
    public static BetterList<Band> BandsInCombat = new BetterList<Band>();
    /// <summary>
    /// XPforBands clears KilledBandsForXP after recording its band IDs. KilledBandsForReward is
    /// read by both XPforBands and RewardFromBands and is not cleared in this class.
    /// </summary>
    public static BetterList<Band> KilledBandsForReward = new BetterList<Band>();
    public static BetterList<Band> KilledBandsForXP = new BetterList<Band>();
    public static BetterList<Projectile> ProjectilesList = new BetterList<Projectile>();
    /// <summary>
    /// Projectiles queued here are taken out of ProjectilesList by UpdateProjectiles after all
    /// updates have run.
    /// </summary>
    public static BetterList<Projectile> ProjRemoveList = new BetterList<Projectile>();
    public static BetterList<GameObject> DestroyList = new BetterList<GameObject>();
    public static BetterList<Aura> AurasList = new BetterList<Aura>();

    public static float CombatEndTimer = 0;
    public static float LevelUpTimer = 0;
    public static float endstep = 0;

    public static bool BaseActive = false;

    /// <summary>
    /// Builds a new list on each call by flattening the actors of every killed band, so callers can
    /// change the list without changing the bands.
    /// </summary>
    public static List<Actor> GetKilledActorsRewardList() {
      List<Actor> list = new List<Actor>();
      foreach (Band b in KilledBandsForReward) {
        list.AddRange(b.actors);
      }
      return list;
    }

    public static List<Actor> GetKilledActorsXPList() {
      List<Actor> list = new List<Actor>();
      foreach (Band b in KilledBandsForXP) {
        list.AddRange(b.actors);
      }
      return list;
    }

    /// <summary>
    /// Sums cre.GetPower() over the actors that have a cre and passes the total to mt.GetBandLevel;
    /// actors without a cre add nothing, and an empty list passes 0.
    /// </summary>
    public static int GetLevelFromActorsList(List<Actor> list) {
      int licPower = 0;
      foreach (Actor a in list) {
        if (a.cre != null) {
          licPower += a.cre.GetPower();
        }
      }
      return mt.GetBandLevel(licPower);
    }

    /// <summary>
    /// Truncated integer mean of cre.GetLevel(): levels 3, 4 and 4 give 11 / 3 = 3. Actors without
    /// a cre add 0 but still count in the divisor, and an empty list throws DivideByZeroException.
    /// </summary>
    public static int GetAverageLevelFromActorsList(List<Actor> list) {

      int licLevel = 0;
      foreach (Actor a in list) {
        if (a.cre != null) {
          licLevel += a.cre.GetLevel();
        }
      }
      return licLevel / list.Count;
    }
    /// <summary>
    /// Size of one HP panel row; MakeHPpanel stacks rows hpsz.y apart, inset by hpbrd.
    /// </summary>
    public static Size hpsz = new Size(80, 14);
    public static int hpbrd = 2;

    /// <summary>
    /// DisplayCharacterInfo divides GetToHit by 2 × BaseNumber to get the hit chance, and adds
    /// BaseNumber to the speed difference in the attack-time estimate.
    /// </summary>
    public static float BaseNumber = 35f;
    public static float BaseSpellNumber = 35f;

    /// <summary>
    /// Parallel arrays indexed by the slot passed to MakeHPpanel, so a slot must be 0 to 49.
    /// </summary>
    public static GuiWindow[] HPpanel = new GuiWindow[50];
    public static GuiSprite[] HPbar = new GuiSprite[50];
    public static GuiText[] HPtext = new GuiText[50];
    public static GuiText[] injurytext = new GuiText[50];

    public static void MakeHPpanel(int c) {

      // hpcount is the row index. The HP bar and HP text share row 0 at y = 2, and the injury text
      // sits on row 1 at y = 2 + 14 = 16.
      int hpcount = 0;

      HPpanel[c] = new GuiWindow("BlackPanel64", new Vector3(-500, -500, 50), new Size(), false, false);
      HPpanel[c].clickable = false;

      HPbar[c] = new GuiSprite(HPpanel[c], "Bar", new Vector3(hpbrd, hpbrd + hpcount * hpsz.y, 5), hpsz.x, hpsz.y, false);
      HPbar[c].color = col.darkred;
      HPbar[c].clickable = false;

      HPtext[c] = new GuiText(HPpanel[c], string.Empty, new Vector3(hpbrd, hpbrd + hpcount * hpsz.y, 20), col.pink, hpsz.x, hpsz.y, hpsz.y);
      HPtext[c].AlignCenter();
      HPtext[c].clickable = false;
      hpcount++;

      injurytext[c] = new GuiText(HPpanel[c], string.Empty, new Vector3(hpbrd, hpbrd + hpcount * hpsz.y, 20), col.lightgrey, hpsz.x, hpsz.y, hpsz.y);
      injurytext[c].AlignCenter();
      injurytext[c].clickable = false;
      hpcount++;
    }

    public static void UpdateHPbars() {

      foreach (Actor a in ActiveList) {
        if (a.visible) {

        }
      }
    }

    /// <summary>
    /// Grants combat XP to every party member and records the kills of the XP bands.
    /// </summary>
    public static void XPforBands() {

      float xp = 0;

      // The XP is the summed cre power of every actor in the reward bands. Each party member gets
      // the full adjusted amount, not a share of it.
      foreach (Actor a in GetKilledActorsRewardList()) {
        xp += a.cre.GetPower();
      }
      // Enemy band level plus one, minus the party's average level: an enemy level of 5 against a
      // party average of 4 gives 2.
      int enemydif = GetLevelFromActorsList(GetKilledActorsRewardList()) + 1;
      enemydif -= party.AverageLevel();

      mt.d("XP for combat : " + xp);
      float adj = 1;
      mt.d("Level  Party " + party.AverageLevel() + " Enemy " + GetLevelFromActorsList(GetKilledActorsRewardList()) + " = " + enemydif);
      // Each level of difference above zero multiplies adj by 1.15 and each level below zero by
      // 0.8. So enemydif 2 gives 1.3225, enemydif -2 gives 0.64, and 0 leaves adj at 1.
      for (int i = 1; i <= enemydif; i++) {
        adj *= 1.15f;
        mt.d("adj x1.15 xp");
      }
      for (int i = -1; i >= enemydif; i--) {
        adj *= 0.8f;
        mt.d("adj x0.8 xp");
      }
      // Only the upper end is capped: enemydif 7 would give about 2.66, cut to 2.5, while large
      // negative gaps keep shrinking adj toward 0.
      if (adj > 2.5f) {
        adj = 2.5f;
      }
      mt.d("total adj " + adj);
      mt.d("XP for combat (adjusted) : " + (int)(xp * adj));

      foreach (Actor att in party.chars) {
        // Truncated to int for each character: xp 120 with adj 1.3225 gives 158.
        att.pc.AddXP((int)(xp * adj));
      }

      // The kill records come from KilledBandsForXP, while the XP amount came from
      // KilledBandsForReward; only the XP list is cleared.
      foreach (Band band in KilledBandsForXP) {
        party.KillsForAchievementsCheckList.Add(band.ID);
        party.KillsList.Add(band.ID);
      }

      KilledBandsForXP.Clear();
    }

    public static void RewardFromBands() {

      // An existing reward is added to rather than replaced.
      if (GD.CurrentReward == null) GD.CurrentReward = new Reward();

      float dv = 1;

      foreach (Actor a in GetKilledActorsRewardList()) {

        // dv is never reset inside the loop. Once an actor from an Encounter band is met, it and
        // every later actor are added with factor 0.4, and earlier actors keep 1.
        if (a.band.Encounter) dv = 0.4f;
        GD.CurrentReward.AddTreasureFromActor(a, dv);
        a.Hide();
      }
      GD.CurrentReward.OpenReward();
    }


    /// <summary>
    /// Handles mouse and space-key input for the party: plain orders while no player action is
    /// pending, then targeting for a pending spell or item action held in party.playeraction.
    /// </summary>
    public static void PlayerGameActions() {
      if (!Script.Paused && party.playeraction == null) {
        if (input.mc1 || input.mc2) {
          if (gui.ButtonOver == null && gui.WindowOver == null) {

            // Party member under the cursor within 1.5 units, used for selection. It is looked up
            // once and shared by all selected characters.
            Actor target = FindNearestActor(input.v2, 1.5f, false, party.chars);
            // Orders are ignored while the merchant, treasure, spell teacher or stats window is
            // open.
            if (!MerchantWin.Visible() && !TreasureWin.Visible() && !SpellTeacherWin.Visible() &&!StatsWin.Visible()){
            foreach (Actor a in party.chars) {

              if (input.mc1 && a.selected) {


                // The selection is changed inside the per-character loop, so it alters which later
                // characters in party.chars still pass a.selected.
                if (target != null && !input.shift) {
                  party.UnselectAll();
                  party.Select(target);
                  party.UpdateWinsFromSelection();

                }

                if (target != null && input.shift) {
                  party.XSelect(target);
                }


                // A left click on empty ground sends each selected character there with Control
                // off, and the order text reports this as moving with AI active.
                if (target == null) {
                  a.Control = false;
                  a.FindPath(input.v2);
                  OrdersWin.AddOrder(a.pc.Name + " moves with AI active", col.yellow);
                }
              }

              // Right-click orders only apply when GD.ActiveSelection is set. The enemy search
              // radius is 1.2, tighter than the 1.5 used for party members.
              if (input.mc2 && a.selected && GD.ActiveSelection) {
                Actor enemytarget = FindNearestActor(input.v2, 1.2f, true);

                if (enemytarget != null) {
                  // An attack order clears AdaptSpeed, sets Action 2 and the target, and turns
                  // Control on.
                  a.AdaptSpeed = null;
                  a.Action = 2;
                  a.SetTarget(enemytarget, true);
                  a.Control = true;
                  OrdersWin.AddOrder(a.pc.Name + " Attacks " + a.Target.Name, col.orange);
                }

                if (enemytarget == null) {

                  // A ground order resets party.CombatMovement, clears the target and sets Action
                  // 1.
                  party.CombatMovement = 0;

                  a.AdaptSpeed = null;
                  a.Control = true;
                  a.Action = 1;
                  a.SetTarget(null, false);
                  // A lone character goes to the exact point; with several selected, each is sent
                  // to mt.FindAccessibleV2(input.v2, 4f, 0) instead.
                  if (party.CountSelected() == 1) {
                    a.FindPath(input.v2);
                  }
                  else {
                    a.FindPath(mt.FindAccessibleV2(input.v2, 4f, 0));
                  }
                  OrdersWin.AddOrder(a.pc.Name + " moves", col.yellow);
                }
              }


            }

            // After the per-character paths are set, a left click on open ground with several
            // characters selected also calls party.FindMovementSpots for the group.
            if (input.mc1 && party.CountSelected() > 1 && target == null) {
              party.FindMovementSpots(input.v2);
              OrdersWin.AddOrder("Group move with AI active", col.yellow);
            }
          }
        }
            }
      }

      // With the map open, space closes every window and unpauses. Clearing SpaceKey keeps the
      // next block from acting on the same press.
      if (input.SpaceKey && MapWin.Visible()) {
        time.Unpause();
        gui.CloseAllWindows();
        input.SpaceKey = false;
      }

      // Otherwise, space first closes any of the listed windows. Only when none is open does it
      // toggle the pause, and then only if GD.ActiveSpells is set; the key is consumed either way.
      if (input.SpaceKey && !TreasureWin.Visible() && !party.AllDead()) {
        if (MapWin.Visible() || HelpWin.Visible() || StatsWin.Visible() || InventoryWin.Visible() || SpellsWin.Visible() || JournalWin.Visible() || OptionsWin.Visible() || BestiaryWin.Visible()) {
          gui.CloseAllWindows();
          input.SpaceKey = false;
        }
        else {
          if (GD.ActiveSpells) {
            if (!time.gamepaused) {
              time.Pause();
            }
            else {
              time.Unpause();
            }
          }
          input.SpaceKey = false;
        }
      }

      if (party.playeraction != null && !Script.Paused) {
        PlayerAction pa = party.playeraction;

        // AskedTargetType chooses the prompt: 1 for an ally, 2 for an enemy, 3 for an area and 4
        // for a second ground spot. Item actions (ActionType 2) get their own prompt built from
        // the equipment model's DisplayName.
        if (pa.spell != null) {
          if (pa.AskedTargetType == 1) {
            gui.ActionHelp("Select Ally target for " + pa.spell.ShownName + " ability, right click to cancel");
            gui.Help("Select Ally target for " + pa.spell.ShownName + " ability, right click to cancel");
          }
          if (pa.AskedTargetType == 2) {
            gui.ActionHelp("Select Enemy target for " + pa.spell.ShownName + " ability, right click to cancel");
            gui.Help("Select Enemy target for " + pa.spell.ShownName + " ability, right click to cancel");
          }
          if (pa.AskedTargetType == 3) {
            gui.ActionHelp("Select an area for " + pa.spell.ShownName + " ability, right click to cancel");
            gui.Help("Select an area for " + pa.spell.ShownName + " ability, right click to cancel");
          }
          if (pa.AskedTargetType == 4) {
            gui.Help("Select Ground 2nd spot", 20);
          }
        }

        if (pa.ActionType == 2) {
          gui.Help("Select Target for " + AllEquipments.GetEquipmentModel(pa.ItemName).DisplayName + ", right click to cancel");
          gui.ActionHelp("Select Target for " + AllEquipments.GetEquipmentModel(pa.ItemName).DisplayName + ", right click to cancel");
        }

        // Clicking a portrait picks the party member at that index, from 1 to party.Number. Unlike
        // a click in the world, a spell here is cast without checking CastSpell's result, and the
        // action is cleared on any portrait match.
        if (input.mc1 && gui.WindowOver != null) {
          for (int i = 1; i <= party.Number; i++) {
            if (gui.ImageOver == Portraits.imgPortrait[i].ID) {
              pa.target = party.GetActor(i);
              if (pa.ActionType == 1 && pa.AskedTargetType == 1) {
                pa.actor.CastSpell(pa.spell, pa.target);
                PlaceTargetBase(pa.target, pa.actor.pc, true);
                OrdersWin.AddOrder(pa.actor.Name + " casts " + pa.spell.ShownName + " on " + pa.target.Name, col.lightcyan);
              }
              if (pa.ActionType == 2) {
                pa.target.UseItem(pa.ItemName);
              }
              party.playeraction = null;
            }
          }
        }

        // Clicks in the world resolve by target type. A spell action stays pending when CastSpell
        // returns false, so the player can click again.
        if (input.mc1 && gui.WindowOver == null && gui.ButtonOver == null) {

          if (pa.AskedTargetType == 1) {
            // Ally picks search party.chars within 2 units and include dead members, because
            // deadtoo is true.
            pa.target = FindNearestActor(input.v2, 2f, false, party.chars, true);
            if (pa.target != null) {
              if (pa.ActionType == 1 && pa.actor.CastSpell(pa.spell, pa.target)) {
                PlaceTargetBase(pa.target, pa.actor.pc, true);
                party.playeraction = null;
                OrdersWin.AddOrder(pa.actor.Name + " casts " + pa.spell.ShownName + " on " + pa.target.Name, col.lightcyan);
              }
              if (pa.ActionType == 2) {
                pa.target.UseItem(pa.ItemName);
                party.playeraction = null;
              }
            }
          }
          // Enemy picks search all of ActorsList within 2 units and take living actors only.
          if (pa.AskedTargetType == 2) {
            pa.target = FindNearestActor(input.v2, 2f, true);
            if (pa.target != null && pa.actor.CastSpell(pa.spell, pa.target)) {
              PlaceTargetBase(pa.target, pa.actor.pc, true);
              party.playeraction = null;
              OrdersWin.AddOrder(pa.actor.Name + " casts " + pa.spell.ShownName + " on " + pa.target.Name, col.lightcyan);
            }
          }

          // Area casts use the cursor point directly, stored in vec1.
          if (pa.AskedTargetType == 3) {
            pa.vec1 = input.v2;
            if (pa.actor.CastSpell(pa.spell, pa.vec1)) {

              party.playeraction = null;
              OrdersWin.AddOrder(pa.actor.Name + " casts " + pa.spell.ShownName, col.lightcyan);
            }
          }

          if (pa.AskedTargetType == 4) {
            pa.vec2 = input.v2;
            pa.actor.CastSpell(pa.spell, pa.vec1);
            party.playeraction = null;
          }
        }

        // A right click cancels the action. Testing party.playeraction rather than pa skips the
        // cancel message when a left click earlier in the same call already finished the action,
        // and clearing input.mc2 consumes the click.
        if (party.playeraction != null && input.mc2) {
          if (pa.spell != null) {
            OrdersWin.AddOrder(pa.actor.Name + "'s spell Cancelled", col.red);
            gui.ActionHelpCenter(pa.spell.ShownName + " spell Cancelled", col.red);
          }
          if (pa.ItemName != null) {
            gui.ActionHelpCenter(AllEquipments.GetEquipmentModel(pa.ItemName).DisplayName + " cancelled", col.red);
            OrdersWin.AddOrder(AllEquipments.GetEquipmentModel(pa.ItemName).DisplayName + " cancelled", col.red);
          }

          party.playeraction = null;
          input.mc2 = false;

        }
      }
    }

    /// <summary>
    /// Shows the effects of the actor under the cursor and, for a single selected character facing
    /// an enemy, a two-way combat estimate.
    /// </summary>
    public static void DisplayCharacterInfo() {

      // The effects window is hidden first and is shown again only when an actor is under the
      // cursor.
      EffectsWin.MakeVisible(false);
      Actor target = FindNearestActor(input.v2, 1f, true);
      if (target != null) {
        EffectsWin.DisplayEffects(target);
        target.TargetTimer = 1;
      }

      // As a fallback, any actor within 1 unit shows its effects, but only a summoned one stays as
      // the target for the rest of the method.
      if (target == null) {
        target = FindNearestActorAny(input.v2, 1f);
        if (target != null) {
          EffectsWin.DisplayEffects(target);
          target.TargetTimer = 1;
        }
        if (target != null) {
          if (!target.Summonned) target = null;
        }
      }

      if (target != null) {
        if (target.visible && !target.Dead) {
          // The comparison tooltip needs exactly one selected party member and an enemy that has a
          // cre.
          if (party.CountSelected() == 1 && target.cre != null && target.Enemy) {
            Actor char1 = party.FirstSelected();

            string inf = char1.pc.Name + " vs " + target.cre.Name;


            // Hit chance in percent, computed as GetToHit over 2 × BaseNumber: with BaseNumber 35,
            // a GetToHit of 35 shows 50 %.
            float toHit = char1.GetToHit(target, 0) / (BaseNumber * 2) * 100;
            float correctedspeed;
            float attackTime;

            float dmgMin = 0;
            float dmgMax = 0;
            float critImpact = 1;

            // The damage base is Mel for melee, Mfoc for magical ranged weapons and Per for other
            // ranged weapons, plus dambase; the maximum adds damrnd on top.
            if (!char1.Ranged) {
              dmgMin = char1.Mel + char1.dambase;
              dmgMax = dmgMin + char1.damrnd;
              critImpact = mt.PercAdd(char1.LargeDmgMod, 1);
            }
            if (char1.Ranged) {
              if (char1.MagicalWpn){
                dmgMin = char1.Mfoc + char1.dambase;
                dmgMax = char1.Mfoc + char1.dambase + char1.damrnd;
              }
              else{
                dmgMin = char1.Per + char1.dambase;
                dmgMax = char1.Per + char1.dambase + char1.damrnd;
              }
            }

            // The minimum subtracts the target's highest armor protection and the maximum its
            // lowest. Both also subtract Res and elemental resistance before
            // Damage.GetFinalDamage.
            dmgMin = Damage.GetFinalDamage(dmgMin - target.Res - target.GetArmorProtectionMax() - target.GetResistElement(char1.dtype1, char1.dtype2));
            dmgMax = Damage.GetFinalDamage(dmgMax - target.Res - target.GetArmorProtectionMin() - target.GetResistElement(char1.dtype1, char1.dtype2));

            if (target.Injuries != 0) {

              inf += "|POWER " + target.cre.GetPower() + "  HP " + (int)target.HP + " / " + target.BaseHPMax + " (-" + target.statinjuries + " all stats)";
            }
            else inf += "|POWER " + target.cre.GetPower() + "   HP " + (int)target.HP + " / " + target.BaseHPMax;


            inf += "|Hit chances : " + toHit.ToString("0") + " %";
            inf += "|Critical chances : " + (int)(toHit * char1.GetCritChances(target)) + " %";
            // Speed term: attacker Spd minus defender Mov plus BaseNumber, so Spd 40 and Mov 5
            // give 70.
            correctedspeed = char1.Spd - target.Mov + BaseNumber;
            inf += "|Damage : " + (int)dmgMin + " - " + (int)dmgMax;

            // Shown seconds per attack: TimeAtt 1000 at speed 70 gives 1000 / 70 / 60 / 0.44 ≈
            // 0.54, displayed as 0.5.
            attackTime = char1.TimeAtt / correctedspeed / 60f / CombatSpeed;
            inf += "|Attack time : " + attackTime.ToString("0.0");


            // The second half repeats the estimate with the roles swapped, the enemy attacking the
            // selected character.
            inf += "||" + target.cre.Name + " vs " + char1.Name;
            toHit = target.GetToHit(char1, 0) / (BaseNumber * 2) * 100;

            dmgMin = 0;
            dmgMax = 0;
            critImpact = 1;

            if (!target.Ranged) {
              dmgMin = target.Mel + target.dambase;
              dmgMax = dmgMin + target.damrnd;
            }
            if (target.Ranged) {
              if (target.MagicalWpn){
                dmgMin = target.Mfoc + target.dambase;
                dmgMax = dmgMin + target.damrnd;
              }
              else{
                dmgMin = target.Per + target.dambase;
                dmgMax = dmgMin + target.damrnd;
              }
            }

            if (!target.Ranged) {
              critImpact = mt.PercAdd(target.LargeDmgMod, 1);
            }

            dmgMin = dmgMin - char1.Res - char1.GetArmorProtectionMax() - char1.GetResistElement(target.dtype1, target.dtype2);
            dmgMax = dmgMax - char1.Res - char1.GetArmorProtectionMin() - char1.GetResistElement(target.dtype1, target.dtype2);


            dmgMin = Damage.GetFinalDamage(dmgMin);
            dmgMax = Damage.GetFinalDamage(dmgMax);
            inf += "|Hit chances : " + toHit.ToString("0") + " %";
            inf += "|Critical chances : " + (int)(toHit * target.GetCritChances(char1)) + " %";
            correctedspeed = target.Spd - char1.Mov + BaseNumber;
            inf += "|Damage : " + (int)dmgMin + " - " + (int)dmgMax;
            attackTime = target.TimeAtt / correctedspeed / 60f / CombatSpeed;
            inf += "|Attack time : " + attackTime.ToString("0.0");

            HelpWin1.Display(inf, 1, target.charID, 50f);

          }

          // PointedCreature is cleared on every call and set again only when the cursor is not
          // over a window. The hover then also shows the HP display and sets TargetTimer to 0.5.
          BestiaryWin.PointedCreature = null;
          if (gui.WindowOver == null) {
            BestiaryWin.PointedCreature = target.cre.ID;
            gui.ShowHP(target);
            target.TargetTimer = 0.5f;
          }
        }
      }
    }



    public static void DisplaySelectCircle() {

      GameParameters gp = GD.gameparams;

      // While scn.Playing, both circles are first moved to the fixed position (100, -500, 100),
      // and they stay there unless a case below places them.
      if (scn.Playing) {

        gp.BaseCircleGO.transform.position = new Vector3(100,-500,100);
        gp.MagicCircleGO.transform.position = new Vector3(100,-500,100);
      }

      Actor target = null;
      PlayerAction pa = party.playeraction;
      if (pa != null) {
        TargetMode = pa.AskedTargetType;
      }
      else {
        TargetMode = 0;
      }

      // Mode 0 is plain hovering over any actor within 1 unit. Modes 1, 2 and 6 use a 3-unit
      // radius and keep allies, enemies or any actor respectively.
      if (TargetMode == 0) {
        target = FindNearestActorAny(input.v2, 1);
        gp.BaseCircleGO.transform.localScale = new Vector3(1, 1, 1);
        gp.BaseCircleGO.GetComponent<Renderer>().enabled = true;
        gp.BaseCircleXGO.GetComponent<Renderer>().enabled = false;
      }
      if (TargetMode == 1) {
        target = FindNearestActor(input.v2, 3, false);
        gp.BaseCircleGO.transform.localScale = new Vector3(1, 1, 1);
      }
      if (TargetMode == 2) {
        target = FindNearestActor(input.v2, 3, true);
        gp.BaseCircleGO.transform.localScale = new Vector3(1, 1, 1);
      }

      if (TargetMode == 6) {
        target = FindNearestActorAny(input.v2, 3);
        gp.BaseCircleGO.transform.localScale = new Vector3(1, 1, 1);
      }


      // In modes 0 to 2 the base circle sits 0.1 above a visible target; without one, both circles
      // go to the fixed position.
      if (TargetMode == 0 || TargetMode == 1 || TargetMode == 2) {
        if (target != null && target.visible) {
          gp.BaseCircleGO.transform.position = mt.V2toV3(target.pos, 0) + new Vector3(0, 0.1f, 0);
        }
        else {
          gp.BaseCircleGO.transform.position = new Vector3(100, -500, 100);
          gp.MagicCircleGO.transform.position = new Vector3(100, -500, 100);
        }
      }

      // In modes 1 and 2, line of sight from the caster to the target decides between the normal
      // circle and the crossed one. The crossed one also shows when no target is found.
      if (TargetMode == 1 || TargetMode == 2) {
        if (pa.actor != null && target != null && pa.actor.CanSee(target)) {
          gp.BaseCircleGO.GetComponent<Renderer>().enabled = true;
          gp.BaseCircleXGO.GetComponent<Renderer>().enabled = false;
        }
        else {
          gp.BaseCircleGO.GetComponent<Renderer>().enabled = false;
          gp.BaseCircleXGO.GetComponent<Renderer>().enabled = true;
        }
      }

      // In area mode the magic circle follows the cursor at a height of 0.4, scaled by
      // pa.CircleScale. It switches to the crossed version when the caster cannot see the point.
      if (TargetMode == 3) {
        gp.MagicCircleGO.transform.localScale = new Vector3(pa.CircleScale, pa.CircleScale, pa.CircleScale);
        gp.MagicCircleGO.transform.position = mt.V2toV3(input.v2, 0) + new Vector3(0, 0.4f, 0);
        if (pa.actor != null) {
          if (pa.actor.CanSee(input.v2, 0f)) {
            gp.MagicCircleGO.GetComponent<Renderer>().enabled = true;
            gp.MagicCircleXGO.GetComponent<Renderer>().enabled = false;
          }
          else {
            gp.MagicCircleGO.GetComponent<Renderer>().enabled = false;
            gp.MagicCircleXGO.GetComponent<Renderer>().enabled = true;
          }
        }
      }
    }

    public static void UpdateProjectiles() {
      foreach (Projectile p in ProjectilesList) {
        p.Update();
      }
      // Removal is a second pass after all updates, so ProjectilesList is not changed while it is
      // being iterated; ProjRemoveList itself is not emptied here.
      foreach (Projectile p in ProjRemoveList) {
        ProjectilesList.Remove(p);
      }
    }

    /// <summary>
    /// Returns the closest actor whose Fights flag is set and whose Enemy flag equals enemy,
    /// skipping dead ones unless deadtoo is set. With no list given, a fresh copy of ActorsList is
    /// searched.
    /// </summary>
    public static Actor FindNearestActor(Vector2 p, float maxd, bool enemy, List<Actor> list = null, bool deadtoo = false) {

      if (list == null) {
        list = new List<Actor>();
        foreach (Actor a in ActorsList) {
          list.Add(a);
        }
      }

      // distmin starts at maxd and the test is strict, so an actor exactly maxd away is not
      // chosen. Among equal distances the first in the list wins, and the result is null when no
      // actor qualifies.
      float distmin = maxd;
      float temp = 0;
      Actor choosen = null;

      foreach (Actor a in list) {
        if (a.Fights && a.Enemy == enemy && (!a.Dead || deadtoo)) {
          temp = mt.Distance(a.pos, p);
          if (temp < distmin) {
            distmin = temp;
            choosen = a;
          }
        }
      }
      return choosen;
    }

    /// <summary>
    /// Same search as FindNearestActor but without the Fights and Enemy filters.
    /// </summary>
    public static Actor FindNearestActorAny(Vector2 p, float maxd, List<Actor> list = null, bool deadtoo = false) {

      if (list == null) {
        list = new List<Actor>();
        foreach (Actor a in ActorsList) {
          list.Add(a);
        }
      }

      float distmin = maxd;
      float temp = 0;
      Actor choosen = null;

      foreach (Actor a in list) {
        if (!a.Dead || deadtoo) {
          temp = mt.Distance(a.pos, p);
          if (temp < distmin) {
            distmin = temp;
            choosen = a;
          }
        }
      }
      return choosen;
    }



    /// <summary>
    /// Rebuilds ActiveList in this order: party characters, summons, every map character's actor,
    /// then the actors of bands and encounters whose Action is above 0.
    /// </summary>
    public static void ActivateActors() {
      ActiveList.Clear();
      foreach (Actor ch in party.chars) ActiveList.Add(ch);
      foreach (Actor s in SummonnedList) ActiveList.Add(s);
      foreach (Char ens in GD.map.Chars) ActiveList.Add(ens.actor);

      foreach (Band band in GD.map.Bands) {
        if (band.Action > 0) {
          foreach (Actor a in band.actors) {
            ActiveList.Add(a);
          }
        }
      }

      foreach (Band band in GD.map.Encounters) {
        if (band.Action > 0) {
          foreach (Actor a in band.actors) {
            ActiveList.Add(a);
          }
        }
      }
    }

    /// <summary>
    /// Instantiates the BaseTarget prefab once; later calls do nothing while TargetBaseGO exists.
    /// </summary>
    public static void MakeTargetBase() {

      if (TargetBaseGO == null) {
        TargetBaseGO = (GameObject)UnityEngine.GameObject.Instantiate(Resources.Load<GameObject>("BaseTarget"));
        HideTargetBase();
      }
    }

    /// <summary>
    /// Restarts the marker on tar. It resets the age, activates the marker lying at 90 degrees on X
    /// and picks a material from TargetSpellMode. It then calls UpdateTargetBase at once, so
    /// position and scale are set in the same call.
    /// </summary>
    public static void PlaceTargetBase(Actor tar, pchar col, bool spell = false) {

      TargetSpellMode = false;

      BaseActive = true;
      TargetForBase = tar;
      TargetBaseTime = 0;

      TargetBaseGO.SetActive(true);
      TargetBaseGO.transform.eulerAngles = new Vector3(90, 0, 0);
      if (TargetSpellMode) TargetBaseGO.GetComponent<Renderer>().material = Resources.Load<Material>("MagicCircleMat2");
      else TargetBaseGO.GetComponent<Renderer>().material = Resources.Load<Material>("BaseTargetMat");
      UpdateTargetBase();
    }

    public static void ColorTargetBase(Color c) {
    }

    /// <summary>
    /// Deactivates the marker only when it is flagged active and exists; BaseActive ends up false
    /// either way.
    /// </summary>
    public static void HideTargetBase() {

      if (BaseActive && TargetBaseGO != null) TargetBaseGO.SetActive(false);
      BaseActive = false;
    }

    public static void UpdateTargetBase() {
      // In either mode the marker hides once its age passes 150.
      if (TargetBaseTime > 150) {
        HideTargetBase();
      }
      else {
        TargetBaseTime += time.AppSpeed2;
        Actor target = TargetForBase;

        if (TargetSpellMode) {
          // Spell mode: the alpha rises as age × 0.03 up to 1.5 at age 50, then falls as 3 minus
          // that, reaching 0 at age 100. The Y rotation equals the age in degrees.
          float val = TargetBaseTime * 0.03f;
          if (val > 1.5f) val = 3 - val;
          float val2 = TargetBaseTime * 1f;

          if (target != null) {
            TargetBaseGO.transform.position = TargetForBase.mainGO.transform.position + new Vector3(0, 0.12f, 0);

            if (target.cre != null) {
              // The creature scale shrinks as cre.Scale grows: Scale 2 gives (1 + 0.5) × 0.4 =
              // 0.6. When pc is set, pc.size × 1.5 overrides it.
              TargetBaseGO.transform.localScale = (new Vector3(1, 1, 1) + new Vector3(1f / target.cre.Scale, 1f / target.cre.Scale, 1f / target.cre.Scale)) * 0.4f;
            }
            if (target.pc != null) {
              TargetBaseGO.transform.localScale = new Vector3(target.pc.size, target.pc.size, target.pc.size) * 1.5f;
            }
          }
          TargetBaseGO.transform.eulerAngles = new Vector3(90, val2, 0);
          TargetBaseGO.GetComponent<MeshRenderer>().material.color = new Color(0.5f, 2, 2.4f, val);
        }
        else {
          // Normal mode shrinks the marker: val starts at 2.5 and drops 0.07 per unit of age, and
          // at 0.8 or below (age above about 24.3) the marker hides.
          float val = 2.5f - TargetBaseTime * 0.07f;
          if (val > 0.8f) {
            if (target != null) {
              TargetBaseGO.transform.position = TargetForBase.mainGO.transform.position + new Vector3(0, 0.12f, 0);
              if (target.cre != null) {
                // Scale 2 at age 0 gives (1 + 2) × 0.45 × 2.5 = 3.375. A pc size is checked second
                // and overrides the creature value.
                TargetBaseGO.transform.localScale = (new Vector3(1, 1, 1) + new Vector3(target.cre.Scale, target.cre.Scale, target.cre.Scale)) * 0.45f * val;
              }
              if (target.pc != null) {
                TargetBaseGO.transform.localScale = (new Vector3(1, 1, 1) + new Vector3(target.pc.size, target.pc.size, target.pc.size)) * val * 0.45f;
              }
            }
            else {
              // With no target, the marker keeps its position and only shrinks.
              TargetBaseGO.transform.localScale = new Vector3(1, 1, 1) * val;
            }
          }
          else {
            HideTargetBase();
          }
        }
      }
    }

    public static void CheckTBS() {
      // Only blockers for which mt.Distance(party.campos, tbs.pos, 40f) holds are gathered into
      // GD.TBSlistTemp and checked.
      GD.TBSlistTemp.Clear();
      foreach (TransparentBlockSight tbs in GD.TBSlist) {
        if (mt.Distance(party.campos, tbs.pos, 40f)) {
          GD.TBSlistTemp.Add(tbs);
        }
      }
      // A blocker becomes Transparent when any visible actor passes the check against its own
      // Distance, and the break keeps later actors from resetting it. With ActorsList empty, the
      // flag stays as it was.
      foreach (TransparentBlockSight tbs in GD.TBSlistTemp) {
        foreach (Actor a in ActorsList) {
          if (a.visible && mt.Distance(tbs.pos, a.pos, tbs.Distance)) {
            tbs.Transparent = true;
            break;
          }
          else tbs.Transparent = false;
        }
      }
    }

  }

  /// <summary>
  /// Camera state: lookvec is the point looked at, angleY and angleX are yaw and pitch in degrees,
  /// and dist is the distance. Update writes the result to camera.
  /// </summary>
  public class Cam {
    public Vector3 lookvec;
    public Vector3 camvec;
    public float angleY;
    public float angleX;
    public float dist;
    public float speed;
    public Camera camera;
    public Transform tran;
    public bool Active = true;
    public bool blocked;

    /// <summary>
    /// fieldOfView is only applied when a camera is given; the position waits for Update.
    /// </summary>
    public Cam(Vector3 v, float angY, float angX, float dst, float fov, float spd, Camera c) {
      lookvec = v;
      angleX = angX;
      angleY = angY;
      dist = dst;
      speed = spd;
      camera = c;
      if (camera != null) camera.fieldOfView = fov;
    }

    public void Update() {
      if (Active) {
        // A blocked camera goes to a fixed point with zero rotation, and CamPoint is not moved.
        if (blocked) {
          camera.transform.position = new Vector3(100, -900, 500);
          camera.transform.eulerAngles = new Vector3();
        }
        else {
          // The position comes from lookvec passed through mt.MultiplyAngleY with dist and then
          // mt.MultiplyAngleX, while the rotation is set directly from the two angles.
          camvec = mt.MultiplyAngleY(lookvec, angleY, dist);
          camvec = mt.MultiplyAngleX(camvec, lookvec, angleX);

          if (camera != null) {
            camera.transform.position = camvec;
            camera.transform.rotation = Quaternion.Euler(angleX, angleY, 0);
          }

          // CamPoint tracks lookvec even when camera is null.
          GD.gameparams.CamPoint.transform.position = lookvec;

        }
      }
    }

    /// <summary>
    /// The angles accumulate without wrapping or clamping.
    /// </summary>
    public void turn(float angy, float angx) {
      angleY += angy;
      angleX += angx;
    }

    /// <summary>
    /// v2.y, scaled by speed, goes with angleY + 180 to mt.SinCos and is subtracted; v2.x goes with
    /// angleY + 90 and is added. The look height is then reset to 1.5.
    /// </summary>
    public void Move(Vector2 v2) {
      Vector2 v2_2 = mt.V3toV2(lookvec);

      v2_2 -= mt.SinCos((angleY + 180), v2.y * speed);
      v2_2 += mt.SinCos((angleY + 90), v2.x * speed);

      lookvec = mt.V2toV3(v2_2, 0) + new Vector3(0, 1.5f, 0);
    }

    /// <summary>
    /// Jumps the look point to v2 at the same 1.5 height that Move uses.
    /// </summary>
    public void MoveTo(Vector2 v2) {
      lookvec = mt.V2toV3(v2, 0) + new Vector3(0, 1.5f, 0);
    }

    public void ShowPos() {
      Debug.Log("GD.Cam lookvec " + lookvec);
    }
  }






}
