/*
 * Value type holding a single button name, nomeBotao.
 */
namespace Utils.Struct
{
    public struct BotaoAcao
    {
        public string nomeBotao { get; set; } 
    }
}
