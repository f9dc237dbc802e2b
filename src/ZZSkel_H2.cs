// TEMPORARY compile placeholder (owner: connection helper); deleted once the real class exists.
namespace ZENTEFEN.WIN { public class win_zentefen {} }
