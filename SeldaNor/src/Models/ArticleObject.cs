using System.Collections.Generic;

namespace SeldaNor.Models
{
    /// <summary>
    /// Reply to the article tasks: {"result":[...]}, a single article as a one-element list.
    /// </summary>
    public class ArticleObject
    {
        public List<Articles> result { get; set; }
    }
}
