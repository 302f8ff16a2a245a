/*
 * Config reader over the FubenChapter table that returns a chapter's name by its numeric index.
 */
namespace Sword
{
    public class StarConfig : SingletonConfig<StarConfig>
    {
        public StarConfig()  : base("FubenChapter")
        {
        }

        public string GetName(int index)
        {
            return GetValue<string>(index.ToString(), "chapter_name");
        }
    }

  
}
