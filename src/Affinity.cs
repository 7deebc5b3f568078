/**
 * Affinity: the hobby a human has
 */
public enum Affinity
{
    /// <summary>
    /// The numeric values double as the range for random picks; ShowDialog loads a sprite by the
    /// member name, so renaming one needs a matching resource.
    /// </summary>
    CATS = 0,
    VIDEOGAMES = 1,
    SPORT = 2,
    ART = 3,
    MUSIC = 4,
    TEE = 5,
    TRAVELS = 6,
    MOVIES = 7,
    PLANTS = 8,
    READING = 9,
    TVSHOWS = 10,
}
