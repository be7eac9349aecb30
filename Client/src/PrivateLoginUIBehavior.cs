/*
 * Drives the login screen across its panels: phone login with an SMS code, automatic login for a
 * remembered account, name and sex setup, and settings. Both login paths end the same way. They
 * store the open id and key on GameLogic, add the account to history and call Login, whose result
 * opens setup when the account has no name and the auto-login panel otherwise. Start refreshes the
 * token for the most recent account without player input. Failures show either a fading notice
 * through Notice or a popup whose action quits the application.
 */
using System;
using System.Collections.Generic;
using FrameWork.Event;
using UnityEngine;

public class PrivateLoginUIBehavior : UIBehavior
{
    public  UITweener TweenAlpha;
    public UILabel NoticeLabel;
    public UIInput PhoneInput;
    public UIInput NameInput;
    public UIToggle MaleToggle;
    public CountDownButton RegistryTimeButton;
    public GameObject AutoLoginPanel;
    public GameObject PhoneLoginPanel;
    public GameObject SetInfoPanel;
    public GameObject SettingPanel;
    public UILabel EnterGameLabel;
    public UISlider SystemVolumnSlider;
    public UILabel NameLabel;

    private bool _verifycard;
    /// <summary>
    /// Holds the last generated name. It is compared with the input so that a sex change
    /// regenerates only a name the player has not edited.
    /// </summary>
    private string _lastRandomName;

    private void OnEnable()
    {
        NoticeLabel.gameObject.SetActive(false);

        // The completion handler stops the countdown, restores the label and re-enables the
        // button. Calling it at once puts the button in its ready state every time the screen is
        // enabled.
        RegistryTimeButton.OnCountDownComplete = () =>
        {
            RegistryTimeButton.Stop();
            RegistryTimeButton.ButtonLable.text = StrDictionary.GetStr(501);
            RegistryTimeButton.GetComponent<UIButton>().isEnabled = true;
        };

        RegistryTimeButton.OnCountDownComplete();

        PlayerLoginData.UserInfo account = Singleton<PlayerLoginData>.instance.GetRecentAccount();
        // Phone login shows only when no recent account exists, while auto-login follows
        // GameLogic.Logined. With a recent account and no login yet, both stay hidden while Start
        // refreshes the token.
        PhoneLoginPanel.SetActive(account == null);
        AutoLoginPanel.SetActive(GameLogic.Logined);
        SetInfoPanel.SetActive(false);
        SettingPanel.SetActive(false);

        // After a game has been entered, the label reads as a return to the game; OnBtnEnterGame
        // checks the same flag and then only hides this screen.
        if (GameLogic.EnterGamed)
        {
            EnterGameLabel.text = "返回游戏";
        }
        else
        {
            EnterGameLabel.text = "进入游戏";
        }

        // Prefills the number saved after the last successful code request.
        string lasPhone = PlayerPrefs.GetString("LastLoginPhone", "");
        if (!string.IsNullOrEmpty(lasPhone))
        {
            PhoneInput.value = lasPhone;
        }

        SystemVolumnSlider.value = SoundManager.Instance.SystemVolumn;
    }

    void Start()
    {
        PlayerLoginData.UserInfo account = Singleton<PlayerLoginData>.instance.GetRecentAccount();
        // A waiting box covers the token refresh. The error callback hides it and, for a non-zero
        // code, shows the mapped message in a popup whose action quits the application.
        if (account != null)
        {
            EventManager.DispatchEvent(new E_ShowRotateWaitingBox());
            DranetixLoginInterface.UpdateAccessToken(account.openid, account.openkey, "",
                                    (error) =>
                                    {
                                        EventManager.DispatchEvent(new E_HideRotateWaitingBox());
                                        if (error != 0)
                                        {
                                            EventManager.DispatchEvent(new E_PopUpNotice("帐号登录失败，原因：" + GetError(error) + "！",
                                                                                         () => { Application.Quit(); }));
                                        }
                                    },
                                    (openid, openkey, verifycard) =>
                                    {
                                        GameLogic.OpenId = openid;
                                        GameLogic.OpenKey = openkey;

                                        Singleton<PlayerLoginData>.instance.AddHistoryAccount(openid, openkey);

                                        _verifycard = verifycard;

                                        Login();
                                    });
        }
    }

    private void ShowAutoLogin(bool show)
    {
        AutoLoginPanel.SetActive(show);
        PhoneLoginPanel.SetActive(!show);
    }

    public void OnBtnReqVerifyCode(UIInput phone)
    {
        // On success the number is saved, the countdown restarts and the button stays disabled
        // until OnCountDownComplete runs. NoticeError is called for every result but returns at
        // once for 0, so the success notice stays in place.
        DranetixLoginInterface.ReqVerifyCode(phone.value, "", (error) =>
        {
            if (error == 0)
            {
                Notice("短信登录码发送成功");
                PlayerPrefs.SetString("LastLoginPhone", phone.value);
                RegistryTimeButton.Reset();
                RegistryTimeButton.Play();
                RegistryTimeButton.GetComponent<UIButton>().isEnabled = false;
            }
            NoticeError(error);
        });
    }

    public void OnBtnLoginByPhone(UIInput phone, UIInput verifycode)
    {
        // Errors go to the fading notice rather than a quitting popup, so the player can correct
        // the code and retry.
        DranetixLoginInterface.LoginByVerifyCode(phone.value, verifycode.value, "",
                                        (error) =>
                                        {
                                            NoticeError(error);
                                        },
                                        (openid, openkey, verifycard) =>
                                        {
                                            GameLogic.OpenId = openid;
                                            GameLogic.OpenKey = openkey;

                                            Singleton<PlayerLoginData>.instance.AddHistoryAccount(openid, openkey);

                                            Login();
                                        });
    }

    public void OnBtnSetInfo(UIInput name, UIToggle male)
    {
        // The male toggle selects the MALE or FEMALE enum value. An empty error string means
        // success, which closes setup and shows auto-login.
        GameLogic.SetAccountInfo(name.value, male.value ? (int)PlayerBaseInfo.Sex.MALE : (int)PlayerBaseInfo.Sex.FEMALE,
                                (error) =>
                                {
                                    if (string.IsNullOrEmpty(error))
                                    {
                                        SetInfoPanel.SetActive(false);
                                        ShowAutoLogin(true);
                                    }
                                    else
                                    {
                                        EventManager.DispatchEvent(new E_PopUpNotice("操作失败，请检查您的网络是否正常！错误码：" + error));
                                    }
                                });
    }

    public void OnBtnRandomName()
    {
        // Type 1 rows supply the first part, and type 3 or type 2 rows the second part depending
        // on the male toggle. One random row from each list is concatenated. Random.Range with int
        // bounds excludes the upper bound, so both indices stay inside the lists.
        List<Table_RandomName> xinglist = Table_RandomName.getListByType(1);
        List<Table_RandomName> namelist;
        if(MaleToggle.value)
        {
            namelist = Table_RandomName.getListByType(3);
        }
        else
        {
            namelist = Table_RandomName.getListByType(2);
        }
        NameInput.value = xinglist[UnityEngine.Random.Range(0, xinglist.Count)].Name;
        NameInput.value += namelist[UnityEngine.Random.Range(0, namelist.Count)].Name;
        _lastRandomName = NameInput.value;
    }

    public void OnSexChanged()
    {
        // Regenerates only while the input still holds the last generated name, so a typed name
        // survives a sex change.
        if (_lastRandomName == NameInput.value)
        {
            OnBtnRandomName();
        }
    }

    public void OnBtnSetting()
    {
        NameLabel.text = GameLogic.Name;
        SettingPanel.SetActive(true);
        AutoLoginPanel.SetActive(false);
    }

    public void OnBtnSetName()
    {
        NameInput.value = GameLogic.Name;
        SetInfoPanel.SetActive(true);
        SettingPanel.SetActive(false);
    }

    public void OnBtnHideSetting()
    {
        SettingPanel.SetActive(false);
        AutoLoginPanel.SetActive(true);
    }

    public void OnSystemVolumnSliderChanged()
    {
        SoundManager.Instance.SystemVolumn = SystemVolumnSlider.value;
    }

    public void OnBtnUseExchangeCode(UIInput code)
    {
        // Only the first callback checks for failure. The second reports the diamond amount it
        // receives as a centre notice.
        GameLogic.UseExchangeCode(code.value, (error) =>
        {
            if (!string.IsNullOrEmpty(error))
            {
                EventManager.DispatchEvent(new E_PopUpNotice("使用失败，兑换码已经使用或兑换码错误！错误码：" + error));
            }
        }, (diamond) =>
        {
            Utils.CenterNotice("使用成功，您获得了" + diamond + "钻石！");
        });
    }

    public void OnBtnQuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// The shared final step of both login paths. The first callback hides the waiting box before
    /// checking the error, and a non-empty error shows a popup that quits. The second callback gets
    /// hasName: when it is false, phone login is hidden, a random name is prefilled and setup
    /// opens.
    /// </summary>
    public void Login()
    {
        EventManager.DispatchEvent(new E_ShowRotateWaitingBox());
        GameLogic.Login((error) =>
        {
            EventManager.DispatchEvent(new E_HideRotateWaitingBox());

            if (!string.IsNullOrEmpty(error))
            {
                EventManager.DispatchEvent(new E_PopUpNotice("帐号登录失败，请检查您的网络是否正常！", () =>
                {
                    Application.Quit();
                }));
            }
        }, (hasName) =>
        {
            if (!hasName)
            {
                PhoneLoginPanel.SetActive(false);
                OnBtnRandomName();
                SetInfoPanel.SetActive(true);
            }
            else
            {
                ShowAutoLogin(true);
            }
        });
    }

    public void OnBtnEnterGame()
    {
        // Once a game has been entered, this only hides the screen. Otherwise it enters game type
        // 7, the type TowerDefenseGameUIBehavior waits for, and switches to the L2_GAME scene on
        // success.
        if (GameLogic.EnterGamed)
        {
            Hide();
            return;
        }

        GameLogic.EnterGame(7, (error) =>
        {
            if (string.IsNullOrEmpty(error))
            {
                Singleton<GameSceneManager>.instance.ChangeScene((int)GameSceneManager.SceneType.L2_GAME, Vector3f.zero, "");
            }
            else
            {
                Utils.CenterNotice("进入游戏失败！");
            }
        });
    }

    private string GetError(int error)
    {
        // Maps codes from the login interface to messages for the player. 404 gives the network
        // failure text, and any code not listed gives the unknown-error text.
        switch (error)
        {
            case 10002:
                {
                    return "手机号格式错误";
                }
            case 10004:
                {
                    return "短信登录码发送失败";
                }
            case 10005:
                {
                    return "短信登录码已发送";
                }
            case 10006:
                {
                    return "帐号不存在";
                }
            case 10007:
                {
                    return "登录码错误";
                }
            case 10008:
                {
                    return "登录码过期";
                }
            case 10009:
                {
                    return "操作失败";
                }
            case 10011:
                {
                    return "错误的证件号码";
                }
            case 10012:
                {
                    return "证件号码已被注册";
                }
            case 10013:
                {
                    return "登录凭证过期";
                }
            case 10015:
                {
                    return "今日请求登录码次数限制";
                }
            case 10016:
                {
                    return "帐号请求登录码次数限制";
                }
            case 10017:
                {
                    return "身份证名称号码不匹配";
                }
            case 404:
                {
                    return "网络连接失败";
                }
            default:
                {
                    return "未知错误";
                }
        }
    }

    private void NoticeError(int error)
    {
        // Zero is the success code and shows nothing.
        if (error == 0)
        {
            return;
        }

        Notice(GetError(error));
    }

    private void Notice(string msg)
    {
        NoticeLabel.text = msg;
        NoticeLabel.gameObject.SetActive(true);
        // Anchors are refreshed after the text changes so the background sprite fits the new
        // message. The alpha tween then restarts from its beginning, so each repeated notice plays
        // in full.
        NoticeLabel.GetComponentInChildren<UISprite>().ResetAndUpdateAnchors();
        TweenAlpha.ResetToBeginning();
        TweenAlpha.PlayForward();
    }
}
