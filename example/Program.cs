// The module's start: loads the example scene as Unity would, then acts as the player and prints what each job shows.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Gameplay.Abilities.Scripts.UI;
using Rentetor.MetalSlug.Abilities;
using Rentetor.MetalSlug.Abilities.Descriptions;
using Rentetor.Tools;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// Runs every job against the one scene Load builds, in the order written, so each job sees
    /// what earlier jobs left behind, for example contexts the factory pooled or views the popup
    /// made.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            // Load first destroys every GameObject an earlier load left, active or not, so the
            // object searches below find only this scene's objects.
            var s = Scene.Load();

            // Medkit is the only one of these that Scene gives a _displayName text, so comparing
            // it with the other two shows how DisplayName and EditorLabel act with and without
            // one.
            foreach (var ability in new[] { s.grenade1, s.medkit, s.armor1 })
                Print("J1", $"{ability.UniqueId}: ToString {ability}, DisplayName {ability.DisplayName}, EditorLabel {ability.EditorLabel}");

            // The sheet was filled with Grenade.lvl1 and Medkit, and every step of J2 below works
            // on this one object.
            var set = s.sheet.GetAbilities;
            var more = new Abilities();
            // Medkit is already in the sheet and null is no ability. A HashSet counts one
            // reference once, because Object's Equals compares references, so its count next to
            // the list shows whether Fill passed on the repeat and the null.
            more.Add(new List<Ability> { s.armor1, null, s.medkit });
            set.Add(more);
            var list = new List<Ability>();
            var hashSet = new HashSet<Ability>();
            set.Fill(list);
            set.Fill(hashSet);
            Print("J2", $"sheet plus (Heavy Armor.lvl1, null, Medkit) filled into a list: {Names(list)}; into a set: {hashSet.Count} abilities; contains Heavy Armor.lvl1: {set.Contains(s.armor1)}");
            // This removes the same Abilities object that was added, and the Contains check after
            // it tells whether Heavy Armor.lvl1 left with it.
            set.Remove(more);
            // Pool hands back something disposable, and the end of the using block disposes it, so
            // pooled must not be kept past the Print.
            using (set.Pool(out var pooled)) Print("J2", $"those removed, pooled: {Names(pooled)}; contains Heavy Armor.lvl1: {set.Contains(s.armor1)}");
            set.Clear();
            Print("J2", $"cleared, contains Grenade.lvl1: {set.Contains(s.grenade1)}");

            var table = s.abilitiesTable;
            // Unknown is in no entry of the table, while Broken.lvl2 belongs to an entry whose
            // asset Scene destroyed, so the two misses are different cases.
            Print("J3", $"GetAbility Medkit: {Name(table.GetAbility("Medkit").Ability)}; Unknown: {Name(table.GetAbility("Unknown").Ability)}; GetAbilityImmediate Grenade.lvl2: {Name(table.GetAbilityImmediate("Grenade.lvl2"))}, Broken.lvl2: {Name(table.GetAbilityImmediate("Broken.lvl2"))}");
            // The names repeat Medkit and include Unknown, to show what PoolAbilities does with
            // duplicates and misses. found is used only inside the using block.
            using (table.PoolAbilities(new[] { "Medkit", "Unknown", "Medkit", "Grenade.lvl2" }, out var found))
                Print("J3", $"PoolAbilities Medkit, Unknown, Medkit, Grenade.lvl2: {Names(found)}");

            var chains = s.chains;
            // Grenade.lvl2 sits in the middle of the Replace chain Grenade.lvl1, lvl2, lvl3, and
            // Medkit belongs to none of the three chains built in Scene.
            chains.TryGetDependencyChain(s.grenade2, out var chain);
            Print("J4", $"chain of Grenade.lvl2: {chain}; Medkit in a chain: {chains.TryGetDependencyChain(s.medkit, out _)}");
            // The three units own nothing, the first level, or the top level of the Replace chain,
            // so GetOffer is asked about the same Grenade.lvl1 at each stage of ownership.
            foreach (var unit in new[] { new List<Ability>(), new List<Ability> { s.grenade1 }, new List<Ability> { s.grenade3 } })
            {
                var offer = chains.GetOffer(s.grenade1, unit, out var chainType, out var requirement);
                Print("J4", $"offer of Grenade.lvl1 to a unit with [{Names(unit)}]: {Name(offer)} ({chainType}, requires {Name(requirement)})");
            }
            // These are a middle level of a Replace chain, the first level of a Cumulative chain,
            // and the last level of the chain whose middle asset was destroyed.
            foreach (var ability in new[] { s.grenade2, s.armor1, s.broken3 })
            {
                var has = chains.TryGetRequirement(ability, out var requirement, out var chainType);
                Print("J4", $"requirement of {ability.UniqueId}: {has}, {Name(requirement)} ({chainType})");
            }
            // Heavy Armor.lvl2 is second in its Cumulative chain and Medkit is in none, so the
            // level and base-level calls are tried both inside and outside a chain.
            Print("J4", $"levels: Grenade.lvl3 {chains.GetLevel(s.grenade3)}, Heavy Armor.lvl2 {chains.GetLevel(s.armor2)}, Medkit {chains.GetLevel(s.medkit)}; base levels: Grenade.lvl3 {Name(chains.GetBaseLevel(s.grenade3))}, Medkit {Name(chains.GetBaseLevel(s.medkit))}");
            var filled = new List<Ability>();
            // Both calls append to the same list, so the print shows Heavy Armor's chain followed
            // by whatever FillChain adds for an ability with no chain.
            chains.FillChain(s.armor2, filled);
            chains.FillChain(s.medkit, filled);
            Print("J4", $"FillChain Heavy Armor.lvl2 then Medkit: {Names(filled)}");
            // owned mixes two levels of the Replace chain, one Cumulative level and an ability
            // outside any chain. The print reads owned afterwards, so any change RemoveUpperLevels
            // made to the list shows there.
            var owned = new List<Ability> { s.grenade1, s.grenade3, s.armor2, s.medkit };
            chains.RemoveUpperLevels(owned);
            Print("J4", $"RemoveUpperLevels of Grenade.lvl1, Grenade.lvl3, Heavy Armor.lvl2, Medkit: {Names(owned)}");
            var ordered = s.dependencyChains.ToList();
            // List.Sort with no comparer uses the default comparer, so DependencyChain must
            // implement IComparable or this call throws InvalidOperationException. The chains are
            // printed through their ToString.
            ordered.Sort();
            Print("J4", $"chains in order: {string.Join(", ", ordered)}");

            // The string table has a default text and an entry only for Grenade.lvl1, and the
            // grenade table lists only the three grenade levels.
            Print("J12", $"string table: Grenade.lvl1 \"{s.strings.GetValue(s.grenade1)}\", Medkit \"{s.strings.GetValue(s.medkit)}\"; grenade table contains Grenade.lvl2 {s.grenadeTable.Contains(s.grenade2)}, Medkit {s.grenadeTable.Contains(s.medkit)}");

            var weights = s.weights;
            // Scene gives the table the rows [5, 10] and [0, 15, 30]. Completion 5 and level 9 lie
            // past the ends of both rows, and noWeights has no rows at all.
            Print("J13", $"weights, base 20, rows [5, 10] and [0, 15, 30]: completion 0 level 1 = {weights.GetWeight(0, 1)}, completion 1 level 3 = {weights.GetWeight(1, 3)}, completion 5 level 1 = {weights.GetWeight(5, 1)}, completion 0 level 9 = {weights.GetWeight(0, 9)}; no rows: {s.noWeights.GetWeight(0, 1)}");

            // Pool builds a context from the factory's chain and description tables. Grenade.lvl2
            // has a requirement in its Replace chain as well as a title and a body text.
            var context = s.factory.Pool(s.grenade2);
            Print("J5", $"context of Grenade.lvl2: requirement {Name(context.requirement)} ({context.chainType}), description \"{context.description.description}\", type {context.type.fullType}, available {context.available}");
            var updates = 0;
            // updates counts each call of the registered callback, so the later prints show which
            // changes triggered it.
            context.RegisterUpdateCallback(() => updates++, true);
            // The same context is set up again, this time for Medkit and with false. The print
            // compares the new requirement with description.context, which tells whether the
            // description was left as it was.
            s.factory.Setup(s.medkit, context, false);
            Print("J5", $"set up again for Medkit without description: requirement {Name(context.requirement)}, description still of {Name(context.description.context)}, updates {updates}");
            // The copy is taken before Free, while the context still holds the Medkit setup, so
            // the copy and the freed original can be compared.
            context.Pool(out var copy);
            context.Free();
            copy.RegisterUpdateCallback(() => updates++, true);
            // The callback is registered before available changes, so the updates count shows
            // whether setting available notifies it.
            copy.available = false;
            Print("J5", $"copy of it: {Name(copy.ability)}, available {copy.available}, updates {updates}; the freed one: {Name(context.ability)}");
            var contexts = new List<AbilityContext>();
            s.factory.Synchronize(new List<Ability> { s.grenade1, s.medkit, s.armor2 }, contexts);
            Print("J5", $"synchronized with three: {Names(contexts.Select(c => c.ability))}");
            // spare keeps a reference to the third context, so its state can still be read after
            // the list shrinks.
            var spare = contexts[2];
            // Only Medkit is asked for now, and the print shows what became of the contexts for
            // Grenade.lvl1 and Heavy Armor.lvl2.
            s.factory.Synchronize(new List<Ability> { s.medkit }, contexts);
            Print("J5", $"then with one: {Names(contexts.Select(c => c.ability))}; the spare one freed: {spare.ability == null}");

            // In Scene, Grenade.lvl1 has an override, Grenade.lvl3 has an empty title and no body
            // text, and Medkit has a body but no title.
            foreach (var ability in new[] { s.grenade1, s.grenade3, s.medkit })
            {
                s.descriptions.TryGetDescription(ability, out var description);
                Print("J6", $"{ability.UniqueId}: {Lines(description)}");
            }
            // Scene sets only the table's _defaultType, whose text holds the formatter's [ADR]
            // keyword.
            Print("J6", $"type of Medkit: {s.descriptions.GetTypeDescription(s.medkit).fullType} / {s.descriptions.GetTypeDescription(s.medkit).shortType}");
            // Set, the two reads and Remove run in this order so the print shows the override
            // while it is in place and then after it is gone. descriptions sees it because
            // overrides is in its _overrideDescriptors.
            s.overrides.Set(s.medkit, new AbilityDescription("Heals everyone."));
            s.overrides.TryGetDescription(s.medkit, out var set1);
            s.descriptions.TryGetDescription(s.medkit, out var overridden);
            s.overrides.Remove(s.medkit);
            // bodies has texts for the first two grenade levels and for Medkit, and none for Heavy
            // Armor.lvl1.
            Print("J6", $"override set for Medkit: \"{set1}\", body \"{overridden.description}\"; removed: {s.overrides.TryGetDescription(s.medkit, out _)}; localized body: \"{Body(s.bodies, s.medkit)}\", of Heavy Armor.lvl1: {s.bodies.TryGetDescription(s.armor1, out _)}");

            // Scene gave AbilityLinkSetter Grenade.lvl1 and this trigger, and the view list
            // printed after the click shows what the popup made for it.
            Print("J7", $"click on the link AbilityLinkSetter set: {s.setterLink.Trigger()}, popup shows [{ShownViews()}]");
            // FindObjectsOfType returns only active objects, in the order they were registered, so
            // Last is the most recently registered active view. Its context is read again after
            // Hide.
            var shown = Object.FindObjectsOfType<AbilityNameView>().Last().Current;
            s.popup.Hide();
            Print("J7", $"hidden: popup shows [{ShownViews()}], its context freed: {shown.ability == null}");
            // The trigger view gets a Medkit context before its link is clicked.
            s.linkView.SetInstance(s.factory.Pool(s.medkit));
            Print("J7", $"click on the link AbilityLinkTriggerView set: {s.viewLink.Trigger()}, popup shows [{ShownViews()}]");
            s.popup.Hide();
            // No table holds the name Unknown, and the value ShowLink returns is printed.
            Print("J7", $"click on an unknown link: {s.popup.ShowLink("Unknown")}, popup shows [{ShownViews()}]");
            // This is a plain Description that belongs to no ability, so the print sets the
            // popup's text beside its ability views.
            s.popup.Show(new Description("Not an ability."));
            Print("J7", $"a description that is not an ability's: popup text \"{s.Shown("popupText")}\", views [{ShownViews()}]");
            s.popup.Hide();

            foreach (var ability in new[] { s.grenade2, s.medkit, null })
            {
                // Unity's bool operator makes a null ability false, so the last round calls
                // SetInstance(null) instead of pooling a context.
                s.panel.SetInstance(ability ? s.factory.Pool(ability) : null);
                // panelTargets lists the panel's target names in the order Scene made them.
                // chainList is the list behind chainView, the view that AbilityChainListView was
                // given.
                Print("J8", $"{Name(ability)}: {string.Join(", ", s.panelTargets.Select(t => $"{t}={s.Shown(t)}"))}; chain list [{Names(s.chainList.Value.Select(c => c.ability))}]");
            }

            s.chainView.SetItems(new[] { s.grenade1, s.grenade2, s.grenade3 });
            // The views are captured now, while all are active, because FindObjectsOfType skips
            // inactive objects and would not find them later.
            var views = Object.FindObjectsOfType<AbilityUIControllerItem>();
            Print("J9", $"list of three: views [{ShownViews()}]");
            s.chainView.SetItems(new[] { s.medkit });
            // views still holds the three views from before, so counting the inactive ones shows
            // how many were given back when the list shrank.
            Print("J9", $"list of one: views [{ShownViews()}], the first reused: {views[0].gameObject.activeSelf}, given back: {views.Count(v => !v.gameObject.activeSelf)}");
            // The contexts are copied out before Destroy, so they can still be checked once the
            // view is gone.
            var listed = s.chainList.Value.ToList();
            // The engine in stubs destroys at once and sends OnDisable and OnDestroy first, so the
            // next line already sees their effects.
            Object.Destroy(s.chainView.gameObject);
            Print("J9", $"list view destroyed: its contexts freed: {listed.All(c => c.ability == null)}");

            s.offersView.SetItems(new[] { s.grenade2, s.medkit });
            // Items come back in creation order, so items[0] is the offer made first.
            var items = Object.FindObjectsOfType<AbilitySelectorItem>();
            foreach (var item in items) Print("J10", $"offer: {string.Join(" | ", item.GetComponents<RentetorText>().Select(t => t.text))}");
            items[0].Select();
            Print("J10", $"Grenade.lvl2 clicked: selected {Name(s.selected.Value.ability)}, the bridge shows {s.Shown("selectedName")}");
            // Medkit's offer is made unavailable before it is clicked, to see whether Select still
            // changes the selection.
            items[1].Item.available = false;
            items[1].Select();
            Print("J10", $"Medkit made unavailable, then clicked: selected {Name(s.selected.Value.ability)}, the bridge shows {s.Shown("selectedName")}");

            s.tooltip.SetAbility(s.grenade1);
            Print("J11", $"tooltip of Grenade.lvl1: {s.Shown("tooltipName")}, {s.Shown("tooltipType")}, adrenaline {s.Shown("tooltipAdrenaline")}");
            // Shown returns a null text as it is, and ?? prints it as null.
            s.tooltip.ResetElement();
            Print("J11", $"reset: {s.Shown("tooltipName") ?? "null"}, {s.Shown("tooltipType") ?? "null"}, adrenaline {s.Shown("tooltipAdrenaline")}");
        }

        static void Print(string job, string text) => Console.WriteLine($"{job} {text}");

        /// <summary>
        /// ability == null uses UnityEngine.Object's operator, so a destroyed ability also prints
        /// as null.
        /// </summary>
        static string Name(Ability ability) => ability == null ? "null" : ability.UniqueId;

        static string Names(IEnumerable<Ability> abilities) => string.Join(", ", abilities.Select(Name));

        /// <summary>
        /// Keeps a description that spans several lines on one output line.
        /// </summary>
        static string Lines(Description description) => description.ToString().Replace("\n", " / ");

        /// <summary>
        /// Gives null when the descriptor has no description for the ability.
        /// </summary>
        static string Body(AbilityDescriptor descriptor, Ability ability) => descriptor.TryGetDescription(ability, out var body) ? body.Description : null;

        static string ShownViews() => string.Join(", ", Scene.ShownViews());
    }
}
