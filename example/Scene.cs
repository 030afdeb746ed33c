// The host's part, as Unity does it when it loads the example scene: it creates the assets and fills their
// serialized fields, builds each GameObject inactive, adds and fills its components, then activates it.
// Prefabs stay inactive; the module's poolers instantiate them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Gameplay.Abilities.Scripts.UI;
using Rentetor.MetalSlug.Abilities;
using Rentetor.MetalSlug.Abilities.Descriptions;
using Rentetor.Tools;
using Rentetor.Tools.GUI.Popups;
using Rentetor.Tools.Localization;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Builds the example scene in one pass. It creates every asset, fills private serialized
    /// fields by reflection and wires scene objects to those assets, and only then activates the
    /// scene objects, so each component's Awake and OnEnable see its fields already filled.
    /// </summary>
    public class Scene
    {
        /// <summary>
        /// Scene objects made by Make, in creation order. Prefabs are left out so they stay
        /// inactive.
        /// </summary>
        readonly List<GameObject> _objects = new List<GameObject>();
        /// <summary>
        /// Maps a target name to the component Shown reads. A repeated name replaces the earlier
        /// entry.
        /// </summary>
        readonly Dictionary<string, Component> _targets = new Dictionary<string, Component>();
        /// <summary>
        /// The panel's target names in the order they were made, for Program to print.
        /// </summary>
        public readonly List<string> panelTargets = new List<string>();

        public readonly Ability grenade1, grenade2, grenade3, armor1, armor2, medkit, broken3;
        public readonly List<DependencyChain> dependencyChains;
        public readonly AbilitiesSheet sheet;
        public readonly AbilitiesTable abilitiesTable;
        public readonly AbilityDependencyChainsTable chains;
        public readonly AbilityStringTable strings;
        public readonly AbilityTable grenadeTable;
        public readonly WeightPerCompletionPerLevelTable weights, noWeights;
        public readonly AbilityOverrideDescriptor overrides;
        public readonly AbilityLocalizedTextDescriptor bodies;
        public readonly AbilityDescriptionsTable descriptions;
        public readonly AbilityContextFactory factory;
        public readonly DescriptionPopup popup;
        public readonly LinkTrigger setterLink, viewLink;
        public readonly AbilityUiElement linkView;
        public readonly AbilityUI panel;
        public readonly AbilityList chainList, offers;
        public readonly AbilityListContextView chainView, offersView;
        public readonly AbilityReference selected;
        public readonly AbilityTooltipItemView tooltip;

        // Loading a scene destroys what the previous one left.
        public static Scene Load()
        {
            // includeInactive true also reaches prefabs and inactive objects. Only GameObjects are
            // destroyed here, not assets.
            foreach (var old in Object.FindObjectsOfType<GameObject>(true)) Object.Destroy(old);
            return new Scene();
        }

        Scene()
        {
            grenade1 = Asset<Ability>("Grenade.lvl1");
            grenade2 = Asset<Ability>("Grenade.lvl2");
            grenade3 = Asset<Ability>("Grenade.lvl3");
            armor1 = Asset<Ability>("Heavy Armor.lvl1");
            armor2 = Asset<Ability>("Heavy Armor.lvl2");
            // The values after the name come in pairs of field name and value, and Medkit alone
            // gets a localized _displayName.
            medkit = Asset<Ability>("Medkit", "_displayName", Text("ability.medkit", "Med Kit"));
            var broken1 = Asset<Ability>("Broken.lvl1");
            broken3 = Asset<Ability>("Broken.lvl3");
            var deleted = Asset<Ability>("Broken.lvl2");
            Object.Destroy(deleted); // an asset deleted from the project: the slots that held it are empty

            sheet = Asset<AbilitiesSheet>("AbilitiesSheet");
            // Get returns the sheet's nested _abilities object, and Fill sets the _abilities field
            // inside it.
            Fill(Get(sheet, "_abilities"), "_abilities", new List<Ability> { grenade1, medkit });
            // The table keeps the destroyed Broken.lvl2 among its entries: the reference is still
            // there but compares equal to null.
            abilitiesTable = Asset<AbilitiesTable>("AbilitiesTable", "_entries",
                new List<Ability> { grenade1, grenade2, grenade3, armor1, armor2, deleted, medkit });
            // These are one Replace chain of three grenade levels, one Cumulative chain of two
            // armor levels, and a Cumulative chain whose middle level is the destroyed asset.
            dependencyChains = new List<DependencyChain>
            {
                Chain(EChainType.Replace, grenade1, grenade2, grenade3),
                Chain(EChainType.Cumulative, armor1, armor2),
                Chain(EChainType.Cumulative, broken1, deleted, broken3)
            };
            chains = Asset<AbilityDependencyChainsTable>("ChainsTable", "_entries", dependencyChains);
            // _default is the text for abilities without an entry, and only Grenade.lvl1 gets an
            // entry.
            strings = Asset<AbilityStringTable>("StringTable", "_default", "No hint");
            Put(strings, "_entries", grenade1, "Throw it far");
            grenadeTable = Asset<AbilityTable>("GrenadeTable", "_entries", new List<Ability> { grenade1, grenade2, grenade3 });
            // Two rows of per-level weights, given to the table in this order.
            weights = Asset<WeightPerCompletionPerLevelTable>("Weights", "_entries",
                new List<WeightModifierPerLevel> { Weights(5, 10), Weights(0, 15, 30) });
            // This table gets no fields set.
            noWeights = Asset<WeightPerCompletionPerLevelTable>("NoWeights");

            // The formatter has one keyword, [ADR] mapped to Adrenaline, which the _defaultType
            // text below uses.
            var formatter = Asset<Formatter>("Formatter", "_keywords",
                new List<Pair<string, string>> { new Pair<string, string> { key = "[ADR]", value = "Adrenaline" } });
            var titles = Asset<AbilityTextTable>("Titles");
            Put(titles, "_texts", grenade1, Text("title.grenade1", "Grenade I"));
            Put(titles, "_texts", grenade2, Text("title.grenade2", "Grenade II"));
            // Grenade.lvl3's title text is empty, unlike the titles of the other two levels.
            Put(titles, "_texts", grenade3, Text("title.grenade3", ""));
            var bodyTexts = Asset<AbilityTextTable>("Bodies");
            Put(bodyTexts, "_texts", grenade1, Text("body.grenade1", "Throws a grenade."));
            Put(bodyTexts, "_texts", grenade2, Text("body.grenade2", "Throws a bigger grenade."));
            Put(bodyTexts, "_texts", medkit, Text("body.medkit", "Heals 30 HP."));
            // bodies reads its texts from bodyTexts, where Heavy Armor and Grenade.lvl3 have none.
            bodies = Asset<AbilityLocalizedTextDescriptor>("BodyDescriptor", "_textTable", bodyTexts);
            overrides = Asset<AbilityOverrideDescriptor>("OverrideDescriptor");
            // Grenade.lvl1 starts with an override, and Program adds and removes one for Medkit.
            Put(overrides, "_hardcodedDescriptions", grenade1, new AbilityDescription("Throws two grenades."));
            // The descriptions table ties together the formatter, titles, override descriptors,
            // body descriptors, a default type and two SFormat patterns. Its override list holds
            // the same overrides object that Program changes.
            descriptions = Asset<AbilityDescriptionsTable>("DescriptionsTable", "_formatter", formatter, "_title", titles,
                "_overrideDescriptors", new List<AbilityDescriptor> { overrides }, "_descriptors", new List<AbilityDescriptor> { bodies },
                "_defaultType", new AbilityType("Throwable [ADR] skill", "Adrenaline"),
                "_titleFormat", Format("<b>{0}</b>"), "_typeFormat", Format("Type: {0}"));
            // The factory is given the chain table and the descriptions table.
            factory = Asset<AbilityContextFactory>("ContextFactory", "_abilityDependencies", chains, "_descriptionsTable", descriptions);

            // This is a prefab: inactive and kept out of _objects, so its components get no Awake
            // until a pooler instantiates and activates a copy.
            var view = Make("AbilityView", true);
            // The inner Add calls run first, so the components sit on the object as RentetorText,
            // AbilityNameView, AbilityUI, AbilityUIControllerItem. A copy attaches them in that
            // order and enables them in that order when it is activated.
            var viewItem = Add<AbilityUIControllerItem>(view, "_ui", Add<AbilityUI>(view, "_elements",
                new List<AbilityUiElement> { Add<AbilityNameView>(view, "_displayName", Add<RentetorText>(view)) }));
            var overridePopup = Asset<AbilityOverridePopup>("AbilityOverridePopup", "_factory", factory);
            // The override popup's nested pooler draws from that prefab.
            Fill(Get(overridePopup, "_pooler"), "_prefab", viewItem);
            // The popup gets one link resolver, built on abilitiesTable and descriptions, and the
            // override popup as its one override.
            popup = Add<DescriptionPopup>(Make("Popup"), "_text", Target<RentetorText>("popupText"),
                "_resolvers", new List<LinkResolverModule> { Asset<AbilityLinkResolver>("AbilityLinkResolver", "_table", abilitiesTable, "_descriptions", descriptions) },
                "_overrides", new List<DescriptionOverride> { overridePopup });
            setterLink = Add<LinkTrigger>(Make("SetterLink"), "_popup", popup);
            // AbilityLinkSetter sits on the trigger's own GameObject and is given Grenade.lvl1 and
            // that trigger.
            Add<AbilityLinkSetter>(setterLink.gameObject, "_ability", grenade1, "_link", setterLink);
            viewLink = Add<LinkTrigger>(Make("ViewLink"), "_popup", popup);
            // linkView is also placed among the panel's elements below, so the panel's SetInstance
            // reaches the same trigger view.
            linkView = Add<AbilityLinkTriggerView>(viewLink.gameObject, "_trigger", viewLink);

            chainList = Asset<AbilityList>("ChainList");
            // chainView's nested _abilities gets chainList as its _list. The
            // AbilityListUIController on ChainListUI reads the same asset, and its pooler uses the
            // view prefab.
            chainView = ListView("ChainListView", chainList);
            Fill(Get(Add<AbilityListUIController>(Make("ChainListUI"), "_list", chainList), "_pooler"), "_prefab", viewItem);
            var sprites = Asset<AbilitySpriteTable>("Sprites");
            // Only Grenade.lvl2 has a sprite.
            Put(sprites, "_sprites", grenade2, new Sprite { name = "grenade.png" });
            // Each View call makes its own GameObject named after the view type. A PanelTarget
            // argument runs before its view is made, so target objects come before their views in
            // _objects, and panelTargets records the names in this order.
            panel = Add<AbilityUI>(Make("Panel"), "_elements", new List<AbilityUiElement>
            {
                View<AbilityNameView>("_displayName", PanelTarget<RentetorText>("name")),
                View<AbilityNameView>("_displayName", PanelTarget<RentetorText>("nameLink"), "_linkWholeText", true),
                View<AbilityDescriptionView>("_descriptionsTable", descriptions, "_description", PanelTarget<RentetorText>("description")),
                View<AbilityTypeView>("_formatter", formatter, "_text", PanelTarget<RentetorText>("shortType")),
                View<AbilityTypeView>("_formatter", formatter, "_text", PanelTarget<RentetorText>("fullType"), "_shortType", false),
                View<AbilitySpriteView>("_table", sprites, "_target", PanelTarget<SpriteTarget>("sprite")),
                View<AbilityIsNullView>("_isNull", PanelTarget<BoolTarget>("isNull"), "_isNotNull", PanelTarget<BoolTarget>("isNotNull")),
                View<AbilityIsTypeView>("_typeDescriptors", new List<AbilityDescriptor> { overrides, bodies }, "_target", PanelTarget<BoolTarget>("isType")),
                View<AbilityChainLevelView>("_table", chains, "_target", PanelTarget<IntTarget>("level"), "_isChain", PanelTarget<BoolTarget>("levelChain"),
                    "_isReplace", PanelTarget<BoolTarget>("levelReplace"), "_isCumulative", PanelTarget<BoolTarget>("levelCumulative")),
                View<AbilityChainListView>("_table", chains, "_list", chainView, "_isChain", PanelTarget<BoolTarget>("listChain"),
                    "_isReplace", PanelTarget<BoolTarget>("listReplace"), "_isCumulative", PanelTarget<BoolTarget>("listCumulative")),
                View<AbilityTextView>("_table", titles, "_target", PanelTarget<LocalizeStringValueTarget>("title")),
                View<AbilityListContainsView>("_table", grenadeTable, "_target", PanelTarget<BoolTarget>("inGrenadeTable")),
                View<AbilityLocalizationVariableView>("_variable", Add<LocalizeStringVariable>(Make("LearnedString"),
                    "_string", Text("learned", "Learned {ability}!"), "_variableName", "ability", "_text", PanelTarget<RentetorText>("learned"))),
                linkView
            });

            offers = Asset<AbilityList>("Offers");
            offersView = ListView("OffersView", offers);
            selected = Asset<AbilityReference>("SelectedAbility");
            // The selector's item prefab, inactive like the view prefab. Its texts, AbilityUI and
            // name view share the one object.
            var item = Make("SelectorItem", true);
            var selectorItem = Add<AbilitySelectorItem>(item, "_formatter", formatter, "_requirement", Add<RentetorText>(item),
                "_description", Add<RentetorText>(item), "_type", Add<RentetorText>(item), "_view", Add<AbilityUI>(item, "_elements",
                    new List<AbilityUiElement> { Add<AbilityNameView>(item, "_displayName", Add<RentetorText>(item)) }));
            // The selector is given the selected reference and the offers list, and its pooler
            // gets the item prefab.
            Fill(Get(Add<AbilitySelector>(Make("Selector"), "_selectedAbility", selected, "_abilityList", offers), "_pooler"), "_prefab", selectorItem);
            var selectedView = Make("SelectedView");
            // AbilityBridge joins the selected reference to a name view whose text Program reads
            // as selectedName.
            Add<AbilityBridge>(selectedView, "_reference", selected, "_ui", Add<AbilityUI>(selectedView, "_elements",
                new List<AbilityUiElement> { View<AbilityNameView>("_displayName", Target<RentetorText>("selectedName")) }));

            // The tooltip gets the format {0}! and three targets that Program reads by name.
            tooltip = Add<AbilityTooltipItemView>(Make("Tooltip"), "_linkFormatter", formatter, "_format", Format("{0}!"),
                "_descriptions", descriptions, "_displayName", Target<RentetorText>("tooltipName"),
                "_shortType", Target<RentetorText>("tooltipType"), "_costAdrenaline", Target<BoolTarget>("tooltipAdrenaline"));

            // Activating last, in creation order, gives each component its Awake and OnEnable only
            // after every field is filled. Attach enables a component at once on an active object,
            // which is why Make creates every object inactive.
            foreach (var gameObject in _objects) gameObject.SetActive(true);
        }

        // What a target on screen shows.
        public string Shown(string target) => _targets[target] switch
        {
            RentetorText text => text.text,
            SpriteTarget sprite => sprite.Value?.name,
            LocalizeStringValueTarget localized => localized.Value?.GetLocalizedString(),
            BoolTarget flag => flag.Value.ToString(),
            IntTarget number => number.Value.ToString(),
            _ => null
        };

        // The texts of the ability views on screen, in the order they were made.
        public static string[] ShownViews() =>
            Object.FindObjectsOfType<AbilityUIControllerItem>().Select(v => v.GetComponent<RentetorText>().text).ToArray();

        GameObject Make(string name, bool prefab = false)
        {
            var gameObject = new GameObject(name);
            gameObject.SetActive(false);
            // A scene object joins _objects so the constructor's last loop activates it, while a
            // prefab stays out and so stays inactive.
            if (!prefab) _objects.Add(gameObject);
            return gameObject;
        }

        T View<T>(params object[] fields) where T : Component => Add<T>(Make(typeof(T).Name), fields);

        /// <summary>
        /// Stores the new component under name, replacing any earlier one of that name, and returns
        /// it.
        /// </summary>
        T Target<T>(string name) where T : Component => (T)(_targets[name] = Add<T>(Make(name)));

        T PanelTarget<T>(string name) where T : Component
        {
            // Records the name for Program's panel print before the target is made.
            panelTargets.Add(name);
            return Target<T>(name);
        }

        AbilityListContextView ListView(string name, AbilityList list)
        {
            // The factory goes into the view's _contextFactory, and the list into its nested
            // _abilities object.
            var view = Add<AbilityListContextView>(Make(name), "_contextFactory", factory);
            Fill(Get(view, "_abilities"), "_list", list);
            return view;
        }

        static T Asset<T>(string name, params object[] fields) where T : ScriptableObject
        {
            // The name is set before Fill, so it is already in place when the fields are filled.
            var asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            return Fill(asset, fields);
        }

        /// <summary>
        /// AddComponent runs before Fill. On an inactive object the component has not awoken yet,
        /// so Fill still comes before Awake.
        /// </summary>
        static T Add<T>(GameObject gameObject, params object[] fields) where T : Component => Fill(gameObject.AddComponent<T>(), fields);

        /// <summary>
        /// The params array becomes a List for _abilities.
        /// </summary>
        static DependencyChain Chain(EChainType type, params Ability[] abilities) =>
            Fill(new DependencyChain(), "_chainType", type, "_abilities", abilities.ToList());

        static WeightModifierPerLevel Weights(params int[] weights) => Fill(new WeightModifierPerLevel(), "_entries", weights.ToList());

        static LocalizedStringHandler Text(string key, string text) => new LocalizedStringHandler { key = key, text = text };

        static SFormat Format(string format) => new SFormat { format = format };

        // What Unity's deserializer does with the saved data: each named serialized field gets its value.
        public static T Fill<T>(T target, params object[] fields)
        {
            // fields alternates names and values: an odd count throws IndexOutOfRangeException at
            // the last name, and a value of the wrong type makes SetValue throw ArgumentException.
            for (int i = 0; i < fields.Length; i += 2) Field(target, (string)fields[i]).SetValue(target, fields[i + 1]);
            return target;
        }

        /// <summary>
        /// Returns the field's current value, so a nested serialized object can then be filled in
        /// place.
        /// </summary>
        public static object Get(object target, string field) => Field(target, field).GetValue(target);

        static void Put(object target, string field, object key, object value)
        {
            var dictionary = Get(target, field);
            // Sets through the object's Item indexer, like dictionary[key] = value, so a key
            // already present is replaced.
            dictionary.GetType().GetProperty("Item").SetValue(dictionary, value, new[] { key });
        }

        static FieldInfo Field(object target, string name)
        {
            // DeclaredOnly together with the walk up BaseType finds private fields that base
            // classes declare, which GetField on the derived type would not return.
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            // The loop has no end check: for a name no class declares, type becomes null after
            // System.Object, and GetField then throws NullReferenceException.
            for (var type = target.GetType(); ; type = type.BaseType)
            {
                var field = type.GetField(name, flags);
                if (field != null) return field;
            }
        }
    }
}
