/*
 * Turns English source strings into the player's display language and fixes that language on the
 * first lookup. Callers pass a key. Most keys are the English UI text, and some are identifiers
 * such as "ClickTutorial". Translate looks the key up in the English or Russian table, or returns
 * the key unchanged. The saved option in SaveLoad.OptionLanguages decides which table is used.
 * When that option is 0, it is set from the device language and written back, so later calls skip
 * detection. Both tables are static and shared by every caller, so no instance of this component
 * is needed to translate.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Localization : MonoBehaviour
{
    /// <summary>
    /// Selects the table: 1 means English, 2 means Russian, and 0 means not chosen yet. Translate
    /// overwrites it from SaveLoad on every call, so assigning it directly has no lasting effect.
    /// </summary>
    public static int langIndex;

    /// <summary>
    /// Russian table, used when langIndex is 2. A key missing here is shown in its raw key form, so
    /// a new UI string needs an entry in this table and in EN.
    /// </summary>
    static Dictionary<string, string> RUS = new Dictionary<string, string> {
        {"Game", "Играть" },
{"Thems", "Темы" },
{"Option", "Опции" },
{"Apply", "Применить" },
{"Levels", "Уровни" },
{"Points:", "Очки:" },
{"Pause", "Пауза" },
{"Game over", "Конец игры" },
{"Audio", "Звук" },
{"Languages", "Языки" },
{ "ClickTutorial", "Нажимайте на необычные плитки, чтобы зарабатывать монетки."},
{ "SwipeTutorial", "Передвигайте плитки, чтобы восстанавливать узор."},
{ "Best result", "Рекорд" },
{ "Open another", "Открыть ещё" },
{ "Music", "Музыка"},
{ "Sound Effect", "Звуковые эффекты" },
{ "Applied", "Выбрана" },
{ "Tiles default", "Стандартные плиты" },
{ "Lilac pattern", "Сиреневый узор" },
{ "Black and white tiles", "Чёрно-белые плиты" },
{ "Green marble", "Зелёный мрамор" },
{ "Red marble", "Красный мрамор" },
{ "Ash after fire", "Пепел после огня" },
{ "The fuchsia", "Фуксия" },
{ "Bubble gum", "Бабл Гам" },
{ "The rainbow", "Радуга" },
{ "The rose", "Роза" },
{ "The bathroom", "Ванная комната" },
{ "A rainy autumn", "Дождливая осень" },
{ "Coffee with cinnamon", "Кофе с корицей" },
{ "The ghost and candy", "Призрак и сладости" },
{ "The Halloween Pumpkins", "Хэллоуин" },
{ "Chocolate covered strawberries", "Клубника в шоколаде" },
{ "Russia", "Россия" },
{ "China", "Китай" },
{ "Japan", "Япония" },
{ "USA", "США" },
{ "Germany", "Германия" },
{ "France", "Франция" },
{ "Italy", "Италия" },
{ "Pirates treasure", "Сокровище пиратов" },
{ "The pizza", "Пицца" },
{ "The owl", "Сова" },
{ "Sweet paradise", "Сладкий рай" },
{ "Ginger cat", "Рыжий кот" },
{ "Seals on ice", "Нерпы на льду" },
{ "Bath water with foam", "Ванная с утёнком" },
{ "Blue neon", "Синий неон" },
{ "Emerald", "Изумруд" },
{ "Diamond", "Бриллиант" },
{ "Dreamy girl", "Мечтательная девочка" },
{ "Lovely girl", "Милашка" },
{ "Starlight night", "Звёздная ночь" },
{ "UK", "Великобритания" },
{ "Craft", "Крафт" },
{ "New Year", "Новый год" },
{ "Gingerbread", "Имбирный пряник" },
{ "About the game", "Суть игры" },
{ "About the gameTrainingText", "Приветствуем тебя в игре \"Tiles - Восстанови узор\"! Передвинь плиту на своё место, чтобы восстановить узор. " +
"Для этого проведи пальцем от плиты в нужном направлении. " },
{ "LevelsTrainingText", "Чтобы открыть уровень с новым узором, набери необходимое количество очков на предыдущем уровне." },
{ "CoinsTrainingText", "Нажимай на необычные плиты, чтобы зарабатывать монетки." },
{ "InformationTrainingText", "Чтобы повторно просмотреть данную информацию, нажми на значок \"Info\" в разделе \"Опции\"." },
{ "Coins", "Монеты" },
{ "Skins", "Темы" },
{ "SkinsTrainingText", "За монеты можно открывать новые темы для плит. Для этого нужно нажать на подарок в главном меню игры." },
{ "Information", "Справка" },
{ "Rate game in Google Play:", "Оценить игру в Google Play:" },
{ "for watching:" , "за просмотр:" },
{ "Get 100", "Получите 100" },
{"ShopText", "Открой все существующие темы и темы из будущих обновлений" },
{"ShopPay", "Купить" },
{"ShopExit", "В другой раз" },
{"AnnouncemenText", "Мы дарим тебе новую тему для новогоднего настроения! Зайди в раздел \"Темы\" и примени её!" },
{"AnnouncemenHeader", "Счастливого нового года!" },

    };

    /// <summary>
    /// English table, used when langIndex is 1. Keys must match the Russian table exactly, because
    /// lookups are case- and space-sensitive.
    /// </summary>
    static Dictionary<string, string> EN = new Dictionary<string, string> {
        {"Game", "Game" },
{"Thems", "Themes" },
{"Option", "Options" },
{"Apply", "Apply" },
{"Levels", "Levels" },
{"Points:", "Points:" },
{"Pause", "Pause" },
{"Game over", "Game over" },
{"Audio", "Audio" },
{"Languages", "Languages" },
{ "ClickTutorial", "Click on unusual tiles to earn coins."},
{ "SwipeTutorial", "Move the tiles to restore the pattern."},
{ "Best result", "Best result" },
{ "Open another", "Open one more" },
{ "Music", "Music"},
{ "Sound Effect", "Sound Effect" },
{ "Applied", "Applied" },
{ "Tiles default", "Tiles default" },
{ "Lilac pattern", "Lilac pattern" },
{ "Black and white tiles", "Black and white tiles" },
{ "Green marble", "Green marble" },
{ "Red marble", "Red marble" },
{ "Ash after fire", "Ash after fire" },
{ "The fuchsia", "Fuchsia" },
{ "Bubble gum", "Bubble gum" },
{ "The rainbow", "Rainbow" },
{ "The rose", "Rose" },
{ "The bathroom", "Bathroom" },
{ "A rainy autumn", "A rainy autumn" },
{ "Coffee with cinnamon", "Coffee with cinnamon" },
{ "The ghost and candy", "Ghost and candy" },
{ "The Halloween Pumpkins", "Halloween Pumpkins" },
{ "Chocolate covered strawberries", "Chocolate covered strawberries" },
{ "Russia", "Russia" },
{ "China", "China" },
{ "Japan", "Japan" },
{ "USA", "USA" },
{ "Germany", "Germany" },
{ "France", "France" },
{ "Italy", "Italy" },
{ "Pirates treasure", "Pirates treasure" },
{ "The pizza", "Pizza" },
{ "The owl", "Owl" },
{ "Sweet paradise", "Sweet paradise" },
{ "Ginger cat", "Ginger cat" },
{ "Seals on ice", "Seals on ice" },
{ "Bath water with foam", "Bath water with foam" },
{ "Blue neon", "Blue neon" },
{ "Emerald", "Emerald" },
{ "Diamond", "Diamond" },
{ "Dreamy girl", "Dreamy girl" },
{ "Lovely girl", "Lovely girl" },
{ "Starlight night", "Starlight night" },
{ "UK", "UK" },
{ "Craft", "Craft" },
{ "New Year", "Merry Cristmas" },
{ "Gingerbread", "Gingerbread" },
{ "About the game", "About the game" },
{ "About the gameTrainingText", "Welcome to \"Tiles - Restore the pattern\"! Move the tile to restore the pattern. " +
"To do this, swipe your finger from the tile in the right direction." },
{ "LevelsTrainingText", "To open a level with a new pattern, collect the required number of points at " +
"the previous level." },
{ "CoinsTrainingText", "Click on unusual tiles to earn coins." },
{ "InformationTrainingText", "To re-view this information, click on the \"Info\" icon in the \"Options\" section." },
{ "Coins", "Coins" },
{ "Skins", "Skins" },
{ "SkinsTrainingText", "For coins, you can open new skins for tiles. To do this, click on the gift in the main menu of the game. " },
{ "Information", "Information " },
{ "Rate game in Google Play:", "Rate game in Google Play:" },
{ "for watching:" , "for watching:" },
{ "Get 100", "Get 100" },
{ "ShopText", "Unlock all existing themes and themes from future updates" },
{ "ShopPay", "Buy" },
{ "ShopExit", "Next time" },
{ "AnnouncemenText", "We give you a new theme for the New Year's mood! Go to the \"Thems\" section and apply it!" },
{"AnnouncemenHeader", "Merry Christmas and Happy New Year!"},
    };

    /// <summary>
    /// Returns the translated string, or text_ itself when no table applies or the key is absent.
    /// Passing null when langIndex is 1 or 2 makes Dictionary.ContainsKey throw an
    /// ArgumentNullException.
    /// </summary>
    public static string Translate(string text_)
    {
        // Reading the saved option on each call picks up a language change made elsewhere without
        // notifying this class.
        langIndex = SaveLoad.OptionLanguages;
        if (langIndex == 0)
        {
            // Only English and Russian are detected. Any other system language falls back to
            // English (1). For example, a German device gets langIndex 1 and sees the EN strings.
            switch (Application.systemLanguage.ToString())
            {
                case "English": langIndex = 1; break;
                case "Russian": langIndex = 2; break;
                default: langIndex = 1; break;
            }
            // Persisting the detected value means detection happens once, and later calls read 1
            // or 2 straight from SaveLoad.
            SaveLoad.OptionLanguages = langIndex;
        }

        // Any other index, for example 3, matches neither branch, so the key comes back
        // untranslated. With index 2 and "Pause", the result is the RUS entry. With index 2 and
        // "Unknown key", the result is "Unknown key".
        if (langIndex == 1 && EN.ContainsKey(text_))
            text_ = EN[text_];
        else if (langIndex == 2 && RUS.ContainsKey(text_))
            text_ = RUS[text_];
        return text_;
    }
}
