namespace BrameVel
{
    /// <summary>
    /// The readability scores. Names spelled in more than one way share the value of the first
    /// spelling; ReadabilityItem computes those it has a property for.
    /// </summary>
    public enum EnumScoreSystem
    {
        FleschReadingEase,
        FleshReadingEase = FleschReadingEase,
        FleschKincaid,
        FleshKincaid = FleschKincaid,
        GunningFog,
        Gunning = GunningFog,
        Fog = GunningFog,
        Smog,
        SMOG = Smog,
        Ari,
        ARI = Ari,
        /// <summary>Coleman-Liau index.</summary>
        Cli,
        CLI = Cli,
        Coleman = Cli,
        /// <summary>The mean of the five grade levels above.</summary>
        AverageReadingLevel,
        AvgReadLev = AverageReadingLevel,
        DaleChall,
        Spache,
        LIX,
        AvgWordsSentence,
        PercentSentWith5OrLessWords,
        PercentSentWith11OrMoreWords,
        PercentSentWith16OrMoreWords,
        PercentSentWith21OrMoreWords,
        IT_FleschVaccaFranchina1972,
        IT_FleschVaccaFranchina1986,
        IT_Gulpease,
        FR_KandelMoles,
        FR_Szigriszt,
        ES_Huerta,
        ES_Szigriszt
    }
}
