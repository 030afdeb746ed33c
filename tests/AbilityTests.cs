/*
 * Exercises the abilities module on the objects that Scene.Load provides, and checks results by
 * unique id or by the text the views end up showing. Tests change configuration by writing private
 * fields through Scene.Fill and Scene.Get. Many checks drive the UI through the stubbed framework.
 * Setting an instance or a list refreshes views through registered update callbacks, and a link
 * goes from LinkTrigger through DescriptionPopup to pooled views. Names prints unique ids rather
 * than display names, so an expected string such as Heavy Armor.lvl1 names an exact ability and
 * level.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Gameplay.Abilities.Scripts.UI;
using Example;
using Rentetor.MetalSlug.Abilities;
using Rentetor.MetalSlug.Abilities.Descriptions;
using Rentetor.Tools;
using UnityEngine;
using Xunit;

// The module keeps static caches and pools: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class AbilityTests
    {
        /// <summary>
        /// Xunit creates a new AbilityTests for every test, so each test starts from its own
        /// Scene.Load call. Static state, such as the StaticPooler and PoolableList stacks,
        /// outlives it.
        /// </summary>
        readonly Scene s = Scene.Load();

        /// <summary>
        /// Unique ids carry the level, so they are used instead of display names; enumeration order
        /// is kept, and a null entry prints as "null" so that a stray null shows in the expected
        /// string.
        /// </summary>
        static string Names(IEnumerable<Ability> abilities) => string.Join(", ", abilities.Select(a => a == null ? "null" : a.UniqueId));

        static string[] ShownViews() => Scene.ShownViews();

        // An ability descriptor that gives a type; the module has none of its own.
        class TypeDescriptor : AbilityDescriptor
        {
            public AbilityType type;

            /// <summary>
            /// Never gives a body, so this descriptor only affects the type lookup.
            /// </summary>
            public override bool TryGetDescription(Ability ability, out AbilityDescription description)
            {
                description = null;
                return false;
            }

            /// <summary>
            /// The field is assigned before it is tested, so the out value is set either way; a
            /// descriptor without a type answers false.
            /// </summary>
            public override bool TryGetType(Ability ability, out AbilityType type) => (type = this.type) != null;
        }

        [Fact]
        public void J1_AbilityIdentity()
        {
            Assert.Equal("Grenade.lvl1", s.grenade1.UniqueId);
            Assert.Equal("Grenade", s.grenade1.ToString());
            Assert.Equal("Grenade", s.grenade1.DisplayName);
            Assert.Equal("Med Kit", s.medkit.DisplayName);
            Assert.Equal("HeavyArmor", s.armor1.EditorLabel);
        }

        [Fact]
        public void J2_AbilitySets()
        {
            var set = s.sheet.GetAbilities;
            var more = new Abilities();
            // The nested set holds a null and a Medkit that the sheet already has, to check that
            // neither ends up twice in the results.
            more.Add(new List<Ability> { s.armor1, null, s.medkit });
            set.Add(more);
            // A null set is accepted; the fills and lookups below still work.
            set.Add((Abilities)null);
            var list = new List<Ability> { s.medkit };
            var hashSet = new HashSet<Ability>();
            // Fill appends to what the target already holds and skips nulls and repeats. The list
            // starts with Medkit, the sheet adds Grenade.lvl1, and the nested set adds Heavy
            // Armor.lvl1, which gives three entries, and three in the HashSet.
            set.Fill(list);
            set.Fill(hashSet);
            Assert.Equal("Medkit, Grenade.lvl1, Heavy Armor.lvl1", Names(list));
            Assert.Equal(3, hashSet.Count);
            Assert.True(set.Contains(s.armor1));

            // Removing the nested set drops Heavy Armor but not Medkit, which the sheet holds
            // itself, as the pooled list shows.
            set.Remove(more);
            Assert.False(set.Contains(s.armor1));
            // The pooled list is valid only inside the using; its end disposes the handle that
            // Pool returned.
            using (set.Pool(out var pooled)) Assert.Equal("Grenade.lvl1, Medkit", Names(pooled));
            set.Clear();
            Assert.False(set.Contains(s.grenade1));
        }

        [Fact]
        public void J3_LookUpById()
        {
            // A known id resolves at once, with keepWaiting already false. An unknown id gives a
            // result whose Ability is null rather than an exception.
            Assert.Same(s.medkit, s.abilitiesTable.GetAbility("Medkit").Ability);
            Assert.False(s.abilitiesTable.GetAbility("Medkit").keepWaiting);
            Assert.Null(s.abilitiesTable.GetAbility("Unknown").Ability);
            Assert.Null(s.abilitiesTable.GetAbilityImmediate("Broken.lvl2"));
            // Results follow the order of the input ids; Unknown is dropped and the second Medkit
            // is not added again, so four ids give two abilities.
            using (s.abilitiesTable.PoolAbilities(new[] { "Medkit", "Unknown", "Medkit", "Grenade.lvl2" }, out var found))
                Assert.Equal("Medkit, Grenade.lvl2", Names(found));
        }

        [Fact]
        public void J4_OffersAndRequirements()
        {
            var chains = s.chains;
            // Medkit belongs to no chain; asking twice must answer false both times and leave the
            // out value null.
            Assert.True(chains.TryGetDependencyChain(s.grenade3, out var chain));
            Assert.Equal("Grenade Replace Chain", chain.ToString());
            Assert.False(chains.TryGetDependencyChain(s.medkit, out _));
            Assert.False(chains.TryGetDependencyChain(s.medkit, out chain)); // from the cache
            Assert.Null(chain);

            // With nothing owned, the offer is the first level itself, with no requirement.
            Assert.Same(s.grenade1, chains.GetOffer(s.grenade1, new List<Ability>(), out var type, out var requirement));
            Assert.Equal(EChainType.Replace, type);
            Assert.Null(requirement);
            // Owning Grenade.lvl2 makes the next level the offer, with the owned level as its
            // requirement.
            Assert.Same(s.grenade3, chains.GetOffer(s.grenade1, new List<Ability> { s.grenade2 }, out _, out requirement));
            Assert.Same(s.grenade2, requirement);
            // When the top level is owned, that level is offered again and nothing is required.
            Assert.Same(s.grenade3, chains.GetOffer(s.grenade1, new List<Ability> { s.grenade3 }, out _, out requirement));
            Assert.Null(requirement);
            // An ability with no chain is offered as itself and reported as Cumulative.
            Assert.Same(s.medkit, chains.GetOffer(s.medkit, new List<Ability>(), out type, out _));
            Assert.Equal(EChainType.Cumulative, type);

            // TryGetRequirement gives the previous level of the chain and the chain type.
            Assert.True(chains.TryGetRequirement(s.armor2, out requirement, out type));
            Assert.Same(s.armor1, requirement);
            Assert.Equal(EChainType.Cumulative, type);
            // A first level has no requirement, yet the chain type is still filled in.
            Assert.False(chains.TryGetRequirement(s.grenade1, out requirement, out type));
            Assert.Equal(EChainType.Replace, type);
            Assert.False(chains.TryGetRequirement(s.medkit, out _, out _));
            Assert.False(chains.TryGetRequirement(s.broken3, out requirement, out _)); // its requirement was deleted
            // Compared with == so that any equality operator Ability defines decides; Assert.Null
            // would only test the bare reference.
            Assert.True(requirement == null);
        }

        [Fact]
        public void J4_LevelsAndChains()
        {
            var chains = s.chains;
            // Worked example: grenade3 reports 3 with the scene's _baseLevel and 2 once _baseLevel
            // is 0, so the level moves one for one with that field. Medkit, outside any chain,
            // reports 1.
            Assert.Equal(3, chains.GetLevel(s.grenade3));
            Assert.Equal(1, chains.GetLevel(s.medkit));
            Scene.Fill(chains, "_baseLevel", 0);
            Assert.Equal(2, chains.GetLevel(s.grenade3));
            // GetBaseLevel returns the chain's first ability, or the ability itself when it has no
            // chain.
            Assert.Same(s.armor1, chains.GetBaseLevel(s.armor2));
            Assert.Same(s.medkit, chains.GetBaseLevel(s.medkit));

            var filled = new List<Ability> { s.armor1 };
            // FillChain appends the chain's abilities that are not yet in the list: Heavy
            // Armor.lvl1 is not repeated, and Medkit, with no chain, adds just itself.
            chains.FillChain(s.armor2, filled);
            chains.FillChain(s.medkit, filled);
            Assert.Equal("Heavy Armor.lvl1, Heavy Armor.lvl2, Medkit", Names(filled));
            var owned = new List<Ability> { s.grenade1, s.grenade3, s.armor2, s.medkit };
            // Only first levels remain. Grenade.lvl3 and Heavy Armor.lvl2 are removed even though
            // Heavy Armor.lvl1 is not in the list.
            chains.RemoveUpperLevels(owned);
            Assert.Equal("Grenade.lvl1, Medkit", Names(owned));

            var ordered = s.dependencyChains.ToList();
            // Sort uses the chains' own comparison; the expected result is in name order.
            ordered.Sort();
            Assert.Equal("Broken Cumulative Chain, Grenade Replace Chain, Heavy Armor Cumulative Chain", string.Join(", ", ordered));
        }

        [Fact]
        public void J12_Tables()
        {
            // Medkit has no text of its own in this table and gets No hint instead.
            Assert.Equal("Throw it far", s.strings.GetValue(s.grenade1));
            Assert.Equal("No hint", s.strings.GetValue(s.medkit));
            Assert.True(s.grenadeTable.Contains(s.grenade2));
            Assert.False(s.grenadeTable.Contains(s.medkit));
        }

        [Fact]
        public void J13_OfferWeights()
        {
            // Indexes past either end are clamped rather than throwing; noWeights gives 0 for
            // indexes that give 25 in weights.
            Assert.Equal(25, s.weights.GetWeight(0, 1));
            Assert.Equal(50, s.weights.GetWeight(1, 3));
            Assert.Equal(20, s.weights.GetWeight(5, 1)); // past the rows: the last row
            Assert.Equal(30, s.weights.GetWeight(0, 9)); // past the levels: the last level
            Assert.Equal(0, s.noWeights.GetWeight(0, 1));
        }

        [Fact]
        public void J5_Contexts()
        {
            // One Pool call fills everything a view reads: requirement and chain type, the
            // description body, the type, and available.
            var context = s.factory.Pool(s.grenade2);
            Assert.Same(s.grenade1, context.requirement);
            Assert.Equal(EChainType.Replace, context.chainType);
            Assert.Equal("Throws a bigger grenade.", context.description.description);
            Assert.Equal("Throwable [ADR] skill", context.type.fullType);
            Assert.True(context.available);

            var updates = 0;
            context.RegisterUpdateCallback(() => updates++, true);
            // Setup reuses the context for another ability. Ability and requirement change and
            // update callbacks fire, but with the last argument false the description keeps its
            // former context, grenade2.
            s.factory.Setup(s.medkit, context, false);
            Assert.Same(s.medkit, context.ability);
            Assert.Null(context.requirement);
            Assert.Same(s.grenade2, context.description.context);
            Assert.True(updates > 0);

            // The copy holds the same ability and shares the same type object, but it keeps its
            // own callbacks, so it still fires once after the original is freed.
            context.Pool(out var copy);
            Assert.Same(s.medkit, copy.ability);
            Assert.Same(context.type, copy.type);
            // Free clears the context, leaving ability null, and drops its registered callbacks.
            context.Free();
            Assert.Null(context.ability);
            updates = 0;
            context.available = false;
            Assert.Equal(0, updates); // a freed context forgets its callbacks
            copy.RegisterUpdateCallback(() => updates++, true);
            copy.available = false;
            Assert.Equal(1, updates);

            var contexts = new List<AbilityContext>();
            // Synchronize makes the contexts match the abilities one to one, in order.
            s.factory.Synchronize(new List<Ability> { s.grenade1, s.medkit, s.armor2 }, contexts);
            Assert.Equal("Grenade.lvl1, Medkit, Heavy Armor.lvl2", Names(contexts.Select(c => c.ability)));
            var spare = contexts[2];
            // Shrinking frees the surplus contexts, so the context that held Heavy Armor.lvl2 ends
            // with no ability.
            s.factory.Synchronize(new List<Ability> { s.medkit }, contexts);
            Assert.Equal("Medkit", Names(contexts.Select(c => c.ability)));
            Assert.Null(spare.ability);
            // A null list counts as empty and frees every context.
            s.factory.Synchronize(null, contexts);
            Assert.Empty(contexts);
        }

        [Fact]
        public void J6_Descriptions()
        {
            Assert.True(s.descriptions.TryGetDescription(s.grenade1, out var description));
            Assert.Same(s.grenade1, description.context);
            // Worked example of Description.ToString: the title item, the type item and an empty
            // NewLine item each end with a line break, and the body follows. That gives the blank
            // line before Throws two grenades.
            Assert.Equal("<b>Grenade I</b>\nType: Throwable Adrenaline skill\n\nThrows two grenades.", description.ToString());
            s.descriptions.TryGetDescription(s.grenade3, out description);
            // grenade3 has no body, and no empty item either, so the text ends after the type
            // line. Its title shows the key, as the stub LocalizedStringHandler gives when the
            // text is empty and the key is asked for.
            Assert.Equal("<b>title.grenade3</b>\nType: Throwable Adrenaline skill\n", description.ToString());
            s.descriptions.TryGetDescription(s.medkit, out description);
            // Medkit's title is Medkit, not its display name Med Kit.
            Assert.Equal("<b>Medkit</b>\nType: Throwable Adrenaline skill\n\nHeals 30 HP.", description.ToString());
            // With the title table gone, the title falls back to the plain name Grenade.
            Scene.Fill(s.descriptions, "_title", null);
            s.descriptions.TryGetDescription(s.grenade1, out description);
            Assert.StartsWith("<b>Grenade</b>\n", description.ToString());

            // Set and Remove change the override bodies; afterwards Medkit's body comes only from
            // bodies, and Heavy Armor.lvl1 has none.
            s.overrides.Set(s.medkit, new AbilityDescription("Heals everyone."));
            Assert.True(s.overrides.TryGetDescription(s.medkit, out var body));
            Assert.Equal("Heals everyone.", body.Description);
            s.overrides.Remove(s.medkit);
            Assert.False(s.overrides.TryGetDescription(s.medkit, out _));
            Assert.True(s.bodies.TryGetDescription(s.medkit, out body));
            Assert.Equal("Heals 30 HP.", body.ToString());
            Assert.False(s.bodies.TryGetDescription(s.armor1, out _));
        }

        [Fact]
        public void J6_TypeComesFromOverridesThenDescriptorsThenDefault()
        {
            // Each step adds a descriptor and expects its type object back. _overrideDescriptors
            // beats _descriptors, which beats the default.
            var defaultType = s.descriptions.GetTypeDescription(s.medkit);
            Assert.Equal("Adrenaline", defaultType.shortType);
            var described = ScriptableObject.CreateInstance<TypeDescriptor>();
            described.type = new AbilityType("Healing", "Heal");
            ((List<AbilityDescriptor>)Scene.Get(s.descriptions, "_descriptors")).Add(described);
            Assert.Same(described.type, s.descriptions.GetTypeDescription(s.medkit));
            var overridden = ScriptableObject.CreateInstance<TypeDescriptor>();
            overridden.type = new AbilityType("Support", "Sup");
            ((List<AbilityDescriptor>)Scene.Get(s.descriptions, "_overrideDescriptors")).Add(overridden);
            Assert.Same(overridden.type, s.descriptions.GetTypeDescription(s.medkit));
            s.descriptions.TryGetDescription(s.medkit, out var description);
            // The Type line of the full description uses the first AbilityType argument, here
            // Support.
            Assert.Contains("Type: Support\n", description.ToString());
        }

        [Fact]
        public void J7_LinksAndPopups()
        {
            // LinkTrigger passes its context's UniqueId to ShowLink, which shows the first
            // resolver match. Show hides the earlier overrides and gives the description to the
            // first override that accepts it; here that puts it in one pooled name view.
            Assert.True(s.setterLink.Trigger());
            Assert.Equal(new[] { "Grenade" }, ShownViews());
            var context = Object.FindObjectsOfType<AbilityNameView>().Last().Current;
            Assert.Same(s.grenade1, context.ability);
            Assert.Same(s.grenade1, context.description.context);

            // Hide releases the views, which BehaviourPooler resets and deactivates. The context
            // they showed is freed too, so its ability is null.
            s.popup.Hide();
            Assert.Empty(ShownViews());
            Assert.Null(context.ability);

            s.linkView.SetInstance(s.factory.Pool(s.medkit));
            // Show hides before it shows, so each link releases the previous view first, and
            // BehaviourPooler hands back the last one released.
            Assert.True(s.viewLink.Trigger());
            Assert.Equal(new[] { "Med Kit" }, ShownViews());
            Assert.True(s.setterLink.Trigger()); // the next link replaces it, in the same view
            Assert.Equal(new[] { "Grenade" }, ShownViews());

            s.popup.Hide();
            // Neither id resolves, so ShowLink returns false without calling Show, and nothing is
            // shown or hidden.
            Assert.False(s.popup.ShowLink("Unknown"));
            Assert.False(s.popup.ShowLink("Broken.lvl2"));
            Assert.Empty(ShownViews());

            // No override accepts a plain Description, so the popup's own text gets its ToString,
            // which with no items is the body alone.
            s.popup.Show(new Description("Not an ability."));
            Assert.Equal("Not an ability.", s.Shown("popupText"));
            Assert.Empty(ShownViews());
        }

        [Fact]
        public void J8_AbilityPanel()
        {
            // SelectableUI registers on the new context and refreshes every element at once;
            // targets are read in panelTargets order.
            s.panel.SetInstance(s.factory.Pool(s.grenade2));
            string Panel() => string.Join(", ", s.panelTargets.Select(t => $"{t}={s.Shown(t)}"));
            Assert.Equal("name=Grenade, nameLink=<link=\"Grenade.lvl2\">Grenade</link>, description=Throws a bigger grenade., " +
                "shortType=Adrenaline, fullType=Throwable Adrenaline skill, sprite=grenade.png, isNull=False, isNotNull=True, isType=False, " +
                "level=2, levelChain=True, levelReplace=True, levelCumulative=False, listChain=True, listReplace=True, listCumulative=False, " +
                "title=Grenade II, inGrenadeTable=True, learned=Learned Grenade!", Panel());
            // The panel also fills chainList with contexts for each level of the shown ability's
            // chain.
            Assert.Equal("Grenade.lvl1, Grenade.lvl2, Grenade.lvl3", Names(s.chainList.Value.Select(c => c.ability)));
            Assert.True(s.viewLink.Trigger());
            Assert.Equal(new[] { "Grenade", "Grenade", "Grenade", "Grenade" }, ShownViews());

            s.panel.SetInstance(s.factory.Pool(s.armor2));
            // Skip 9 and Take 7 read positions 9 to 15, from level through listCumulative.
            Assert.Equal("level=2, levelChain=True, levelReplace=False, levelCumulative=True, listChain=True, listReplace=False, listCumulative=True",
                string.Join(", ", s.panelTargets.Skip(9).Take(7).Select(t => $"{t}={s.Shown(t)}")));

            s.panel.SetInstance(s.factory.Pool(s.medkit));
            Assert.Equal("name=Med Kit, nameLink=<link=\"Medkit\">Med Kit</link>, description=Heals 30 HP., " +
                "shortType=Adrenaline, fullType=Throwable Adrenaline skill, sprite=, isNull=False, isNotNull=True, isType=False, " +
                "level=1, levelChain=False, levelReplace=False, levelCumulative=False, listChain=False, listReplace=False, listCumulative=False, " +
                "title=, inGrenadeTable=False, learned=Learned Medkit!", Panel());
            Assert.Equal("Heavy Armor.lvl1, Heavy Armor.lvl2", Names(s.chainList.Value.Select(c => c.ability))); // kept

            var typed = ScriptableObject.CreateInstance<TypeDescriptor>();
            typed.type = new AbilityType("Healing", "Heal");
            ((List<AbilityDescriptor>)Scene.Get(Object.FindObjectsOfType<AbilityIsTypeView>()[0], "_typeDescriptors")).Add(typed);
            // A null instance still shows the default type texts, level 0 and the learned format
            // with an empty name, and it clears chainList.
            s.panel.SetInstance(null);
            Assert.Equal("name=, nameLink=, description=, shortType=Adrenaline, fullType=Throwable Adrenaline skill, sprite=, " +
                "isNull=True, isNotNull=False, isType=False, level=0, levelChain=False, levelReplace=False, levelCumulative=False, " +
                "listChain=False, listReplace=False, listCumulative=False, title=, inGrenadeTable=False, learned=Learned !", Panel());
            Assert.Empty(s.chainList.Value);
            // With no ability shown, the view link has nothing to open, so Trigger is false.
            Assert.False(s.viewLink.Trigger());
            s.panel.SetInstance(s.factory.Pool(s.medkit));
            Assert.Equal("True", s.Shown("isType"));
        }

        [Fact]
        public void J9_AbilityList()
        {
            // Setting items shows one pooled view per ability, in order.
            s.chainView.SetItems(new[] { s.grenade1, s.medkit, s.armor1 });
            // Unity's FindObjectsOfType skips inactive objects, so this captures only the views
            // shown now.
            var views = Object.FindObjectsOfType<AbilityUIControllerItem>();
            Assert.Equal(new[] { "Grenade", "Med Kit", "Heavy Armor" }, ShownViews());

            // Shrinking to one releases the last two views, which BehaviourPooler deactivates and
            // keeps instead of destroying.
            s.chainView.SetItems(new[] { s.armor2 });
            Assert.Equal(new[] { "Heavy Armor" }, ShownViews());
            Assert.True(views[0].gameObject.activeSelf);
            Assert.Equal(2, views.Count(v => !v.gameObject.activeSelf));
            // Growing back reuses released views rather than instantiating new ones. The third
            // view was released before the second, so the second comes back and the active views
            // are again the first two.
            s.chainView.SetItems(new[] { s.grenade2, s.grenade3 });
            Assert.Equal(views.Take(2), Object.FindObjectsOfType<AbilityUIControllerItem>());

            var contexts = s.chainList.Value.ToList();
            // The context for grenade3 requires grenade2.
            Assert.Same(s.grenade2, contexts[1].requirement);
            // Destroying the list's game object is expected to free every context it held.
            Object.Destroy(s.chainView.gameObject);
            Assert.All(contexts, c => Assert.Null(c.ability));
        }

        [Fact]
        public void J10_Selection()
        {
            // Each selector item shows four texts: the requirement line, the description, the full
            // type and the name. Medkit has no requirement, so its first text is null.
            s.offersView.SetItems(new[] { s.grenade2, s.medkit });
            var items = Object.FindObjectsOfType<AbilitySelectorItem>();
            Assert.Equal(new[] { "Requirement: Grenade (Replace)", "Throws a bigger grenade.", "Throwable Adrenaline skill", "Grenade" },
                items[0].GetComponents<RentetorText>().Select(t => t.text));
            Assert.Equal(new[] { null, "Heals 30 HP.", "Throwable Adrenaline skill", "Med Kit" },
                items[1].GetComponents<RentetorText>().Select(t => t.text));

            // Select passes CheckCanBeSelected and sets the selection reference, whose callbacks
            // update selectedName.
            items[0].Select();
            Assert.Same(s.grenade2, s.selected.Value.ability);
            Assert.Equal("Grenade", s.Shown("selectedName"));

            var description = items[1].GetComponents<RentetorText>()[1];
            // Clearing the text first shows that the available change below redraws the item
            // through its update callback.
            description.SetText(null);
            items[1].Item.available = false;
            Assert.Equal("Heals 30 HP.", description.text); // shown again
            // An unavailable context can't be selected, so the selection stays on Grenade.lvl2.
            items[1].Select();
            Assert.Same(s.grenade2, s.selected.Value.ability);
            items[1].Item.available = true;
            items[1].Select();
            Assert.Equal("Med Kit", s.Shown("selectedName"));
        }

        [Fact]
        public void J11_TooltipItem()
        {
            // The tooltip name links to the UniqueId around the formatted display text.
            // ResetElement empties both texts and sets the flag back to false.
            s.tooltip.SetAbility(s.grenade1);
            Assert.Equal("<link=\"Grenade.lvl1\">Grenade!</link>", s.Shown("tooltipName"));
            Assert.Equal("Adrenaline", s.Shown("tooltipType"));
            Assert.Equal("True", s.Shown("tooltipAdrenaline"));
            s.tooltip.ResetElement();
            Assert.Null(s.Shown("tooltipName"));
            Assert.Null(s.Shown("tooltipType"));
            Assert.Equal("False", s.Shown("tooltipAdrenaline"));
        }
    }
}
