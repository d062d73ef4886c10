namespace game
{
    /// <summary>
    /// Текущий тип курсора
    /// </summary>
    public enum CURSOR_TYPE
    {
        // Cистемный курсор
        SYSTEM_CURSOR = 0,

        // Игровой курсор "Выбор из толпы"
        GAME_CURSOR = 1,

        // Игровой курсор "Удар"
        HIT_CURSOR = 2,

        // Игровой курсор "Палец"
        FINGER_CURSOR = 3,

        // Курсор режимы постройки башни
        BUILD_CURSOR = 4,

        // Курсор режимы атаки отряда
        ATTACK_CURSOR = 5,

        // Курсор режимы лечения отряда
        HEAL_CURSOR = 6
    }

}
