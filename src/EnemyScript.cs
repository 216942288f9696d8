using UnityEngine;

/// <summary>
/// Soldier state machine run each Update: reload, sit, shoot, aim, else idle or moving, chosen by
/// the active command flag.
/// </summary>
public class EnemyScript : AbstractEnemyScript
{
    //маркеры
    private bool cachedPlayerVisibleForFire;
    private bool isGoneOnBlocker;

    private float currentSpeed;
    /// <summary>
    /// Speed below this counts as standing; also the stall threshold for walk and walkAimed.
    /// </summary>
    private float realMinWalkSpeed = 0.2f;       //по-другому никак, можно только чуть увелиить на такую идею не клюем так как Smooth Damping перекашивает задрх
    private float realMinRunSpeed = 2f;       //по-другому никак, можно только чуть увелиить на такую идею не клюем так как Smooth Damping перекашивает задрх

    private void Start()
    {
        base.Start();
    }

    //Methods

    private void Update()
    {
        updateFrameCounter();
        // Frozen enemies skip all logic and stop animating; the frame counter still advances.
        if (freezeController.isFreezed())
        {
            animator.enabled = false;
            return;
        }
        else if (!animator.enabled)
        {
            animator.enabled = true;
        }

        if(checkIfDeadDoActions())
        {
            return;
        }
        //если перезарядка
        if (reloadCommand)
        {
            // startTimer returns true only on the frame it begins, so the first branch runs once
            // per command.
            if (timer.startTimer(reloadTime))
            {
                //countdown started
            }
            else if(timer.isTimeFinished())
            {
                resetAllCommands();
                doCommand("aim");
            }
        }
        //если сидим
        else if(sitCommand)
        {
            if (timer.startTimer(getRandValue(sitTime)))
            {
                moveScript.sitDown();
            }
            else if(timer.isTimeFinished())
            {
                resetAllCommands();
                moveScript.standUp();
                doCommand("aim");
            }
        }
        //если стреляем
        else if (shootCommand)
        {
            if (timer.startTimer(getRandValue(shootingTime)))
            {
                //countdown started
            }
            else
            {

                if (checkNthFrame(3))
                {
                    getVectorToPlayer();
                }
                if (checkNthFrame(1))
                {
                    // n of 1 is always true, so the enemy turns every frame while the vector
                    // refreshes every third frame.
                    moveScript.lookTo(vectorToPlayer, aimSpeed);
                }
                // Fires every frame while shooting; vp_Shooter handles the rate of fire.
                vpShooter.TryFire();
                if (timer.isTimeFinished())
                {
                    if (keepPositionMode)
                    {
                        doCommand("sit");
                    }
                    else
                    {
                        doCommand("reload");
                    }
                }
            }
        }
        //если целимся
        else if (aimCommand)
        {
            if (keepPositionMode)
            {
                if (checkNthFrame(1))
                {
                    getVectorToPlayer();
                    moveScript.lookTo(vectorToPlayer, aimSpeed);
                }
                // Keep-position enemies never start this timer; they act on the state left by
                // doCommand's reset.
                if (timer.isTimeFinished())
                {
                    if (checkIfPlayerVisible(firePlayerRange))
                    {
                        GameMusicManager.instance.changeToBattleMode();
                        doCommand("shoot");
                    }
                    else
                    {
                        playerNotVisibleForFire();
                    }
                }
            }
            else
            {
                if (timer.startTimer(getRandValue(aimTime)))    //надо ли времени вычислять рандомные
                {
                    // Visibility is forgotten at the start of each aim so an old sighting cannot
                    // trigger a shot.
                    cachedPlayerVisibleForFire = false;
                }
                else
                {
                    //проверяем раз в 4 кадра если видимость на выстрел, запоминаем
                    if (checkNthFrame(4))
                    {
                        if (checkIfPlayerVisible(firePlayerRange))
                        {
                            cachedPlayerVisibleForFire = true;
                        }
                        else
                        {
                            if (checkIfTooCloseToPlayer())
                            {
                                doCommand("walk");
                                return;
                            }
                            playerNotVisibleForFire();
                            // Returns so the per-frame aim below does not run after a command
                            // change on the same frame.
                            return; //чтоб не делались доп. действия из-за getvector
                        }
                    }
                    if (checkNthFrame(1))       //из-за доп. действий должны быть а не if - else if
                    {
                        //если видимость на выстрел были, то просто смотрим на игрока и стреляем если смотрим
                        if (cachedPlayerVisibleForFire)
                        {
                            getVectorToPlayer();
                            //чтобы забить пулю в пистолет если он не встал на точку, пока мы его
                            //ведем по координатам игрока (толи секунды расхождения, только нужно)
                            if (moveScript.lookTo(vectorToPlayer, aimSpeed))
                            {
                                GameMusicManager.instance.changeToBattleMode();
                                doCommand("shoot");
                            }
                            else if (timer.isTimeFinished())
                            {
                                playerNotVisibleForFire();
                            }
                        }
                        //если за время таймера не нашли видимость и не сделали выстрела - бежим, идем за гг, идем в случ направлении
                        else if (timer.isTimeFinished())
                        {
                            playerNotVisibleForFire();
                        }
                    }
                }
            }
        }
        //иначе если стоим спокойно или идем или бежим - останавливаем кулдаун куртуазно
        else
        {
            currentSpeed = moveScript.getCurrentSpeed();
            compareCurrentSpeedAndSpeedParamAndDoActions(currentSpeed);

            //когда стоим спокойно
            if (currentSpeed < realMinWalkSpeed && !walkCommand && !walkAimedCommand && !runCommand)
            {
                //когда отведено время постоять то крутимся смотря по сторонам, либо если рядом оказался игрок то бежим или идем
                if (timer.startTimer(getRandValue(lookArroundTime)))
                {
                    //если рядом оказался игрок сразу прицеливаемся и в следующий кадр выстрелим если этот игрок в прицелк
                    //в прицеле - целимся и стреляем
                    if (checkIfPlayerVisible(firePlayerRange))
                    {
                        doCommand("aim");
                        return;
                    }
                    //если рядом - бежим или идем
                    else if (checkIfTooCloseToPlayer())
                    {
                        doCommand("walk");
                        return;
                    }
                    else
                    {

                    }
                    
                }
                //если не были рядом - проверяем нет ли его в прицеле и выбираем действия, таймер не останавливаем
                else if (!keepPositionMode && checkNthFrame(4))  //снижение до 0.6 для симуляции реакции
                {
                    //если в прицеле - целимся и стреляем
                    if (checkIfPlayerVisible(firePlayerRange))
                    {
                        doCommand("aim");
                        return;
                    }
                }
                //когда время прошло смотрим в последний раз в прицел
                if (timer.isTimeFinished())
                {
                    //и если там очкоблядь - прицелься.
                    if (checkIfPlayerVisible(firePlayerRange))
                    {
                        doCommand("aim");
                        return;
                    }
                    playerNotVisibleForFire();
                }
            }
            //если крадемся
            else if (walkCommand)
            {
                // Once over the stall threshold the start-up grace ends, so a later slowdown
                // counts as blocked.
                if(currentSpeed > realMinWalkSpeed)
                {
                    acceleratingNow = false;
                    isGoneOnBlocker = false;
                }
                if (timer.startTimer(getRandValue(walkTime)))
                {
                    playerRevealed = false;
                    // One second after starting a walk, a still-stalled enemy is marked blocked
                    // and will pick a random heading.
                    Invoke("extraCheckAcceleration", 1);
                    // Stays inside maxDistanceFromPosition by heading back to start once outside
                    // it.
                    if (checkDistanceFromStartPosition())
                    {
                        moveScript.setRandomDirection();
                    }
                    else
                    {
                        moveScript.setDirection(getVectorToStartPosition());
                    }
                }
                moveScript.move(moveScript.walkSpeed);
                if (timer.isTimeFinished())
                {
                    doCommand("look");
                }
            }
            //если кренимся
            else if (walkAimedCommand)
            {
                if(currentSpeed > realMinWalkSpeed)
                {
                    acceleratingNow = false;
                    isGoneOnBlocker = false;
                }
                if (timer.startTimer(getRandValue(walkTime)))
                {
                    Invoke("extraCheckAcceleration", 1);
                    if (playerRevealed || agressiveMode)
                    {
                        if (!isGoneOnBlocker)
                        {
                            moveScript.setDirection(getVectorToPlayerSpread(4));
                        }
                        else
                        {
                            moveScript.setRandomDirection();
                        }
                    }
                    else
                    {
                        moveScript.setRandomDirection();
                    }
                }
                //стоп-проверка
                if (checkIfTooCloseToPlayer())
                {
                    doCommand("aim");
                    return;
                }
                moveScript.move(moveScript.walkSpeed * 0.8f);
                
                if (timer.isTimeFinished()) //проверить в прицеле ли и если чего стрелять
                {
                    if (checkIfPlayerVisible(firePlayerRange))
                    {
                        doCommand("aim");
                    }
                    else
                    {
                        playerNotVisibleForFire();
                    }
                }
            }
            //если бежим
            else if (runCommand)
            {
                if(currentSpeed > realMinRunSpeed)
                {
                    acceleratingNow = false;
                    isGoneOnBlocker = false;
                }
                if (timer.startTimer(getRandValue(runTime)))
                {
                    Invoke("extraCheckAcceleration", 1);
                    if (playerRevealed || agressiveMode)
                    {
                        if (!isGoneOnBlocker)
                        {
                            moveScript.setDirection(getVectorToPlayerSpread(20));
                        }
                        else
                        {
                            moveScript.setRandomDirection();
                        }
                    }
                    else
                    {
                        moveScript.setRandomDirection();
                    }
                }
                if (checkIfTooCloseToPlayer())
                {
                    doCommand("aim");
                    return;
                }
                moveScript.move(moveScript.runSpeed);
                if (timer.isTimeFinished())
                {
                    if (checkIfPlayerVisible(firePlayerRange))
                    {
                        doCommand("aim");
                    }
                    else
                    {
                        playerNotVisibleForFire();
                    }
                }
            }
        }
    }

    //ЕСли идем - проверяем в прицеле ли сейчас стреляем ИЛИ, если не в пуле или круговом обзоре      то засыпаем, если в агрессивном идем в рандом направлении с боковым углом циферок 100
    //если бежим - просто ищем выстрелом в прицеле ли сейчас, если нет то в рандом сайд 20 направление бежим.
    //тут же и проверка для пешком и нет - на возврат в команду лук
    protected void compareCurrentSpeedAndSpeedParamAndDoActions(float currentSpeed)
    {
        //если идем или бежим действия по победе и проигрышу
        if ((walkCommand || walkAimedCommand || runCommand) && (currentSpeed < realMinWalkSpeed) && !acceleratingNow)
        {
            //если агрессивный без приоритета атаки - рандомное перемещениеб или стрельба
            if (agressiveMode)
            {
                runOrWalkAimedForAttack();
            }
            //если не агрессивный то забили единицу в прицел возвращаем в пассивку
            else
            {
                doCommand("look");
            }
        }
    }

    protected void extraCheckAcceleration()
    {
        // Only acts if the enemy never reached speed within a second of the move order.
        if ((walkCommand || walkAimedCommand || runCommand) && (currentSpeed < realMinWalkSpeed) && acceleratingNow)
        {
            acceleratingNow = false;
            isGoneOnBlocker = true;
        }
    }

    //для любых походок если игрок не виден - далее по сценарию
    protected void playerNotVisibleForFire()
    {
        // Keep-position enemies crouch instead of searching.
        if (keepPositionMode)
        {
            doCommand("sit");
            return;
        }
        if (agressiveMode)
        {
            runOrWalkAimedForAttack();
        }
        //если игрок виден для паузера - атака
        else if (checkIfPlayerVisible(seePlayerRange))
        {
            runOrWalkAimedForAttack();
        }
        else
        {
            playerRevealed = false;
            // A passive enemy that lost the player idles when far away, else wanders.
            if (checkIfTooFarFromPlayer())
            {
                doCommand("look");
            }
            else
            {
                doCommand("walk");
            }
        }
    }

    //атака
    protected void runOrWalkAimedForAttack()
    {
        if (Random.Range(0, 100) < runningAttacksPercent)
        {
            doCommand("run");
        }
        else
        {
            doCommand("walkAimed");
        }
    }
    //если кого-то этот уебок набил
    public void buddieHitMessage()
    {
        //если жив, не в прицке, не бежит и не крадеццо
        if (health >= 0.01f && !shootCommand && !runCommand && !walkAimedCommand)
        {
            playerRevealed = true;
            if (keepPositionMode)
            {
                doCommand("sit");
            }
            else
            {
                doCommand("aim");
            }
        }
    }

    protected override void ownHitMessage()
    {
        //если жив и не в прицеле
        if (health >= 0.01f && !shootCommand)
        {
            playerRevealed = true;
            if (keepPositionMode)
            {
                // Keep-position enemies only mark the player revealed and keep their current
                // command.
                return;
            }
            doCommand("aim");
        }
    }

}
