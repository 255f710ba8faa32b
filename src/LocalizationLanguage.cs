/// <summary>
/// Five locale codes; es_ES matches the es_ES.json file that the spanish button loads.
/// </summary>
public enum LocalizationLanguage
{
    en_US,
    ru_RU,
    es_ES,
    it_IT,
    pt_PT
}
