using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using TwitchIntegration;

/*
 * Este script lida com a integração da Twitch com a loja do jogo, gerenciando os estados da loja
 * e as enquetes interativas com os espectadores.
 */
[Serializable]
public class IngameShopTwitchIntegration
{
    public UnityEvent<TwitchShopState> onShopStateChanged;

    /// <summary>
    /// Starts as FinalTwitchOff, so a first UpdateTwitchMode(false) with no poll running raises no
    /// event.
    /// </summary>
    public TwitchShopState ShopState { get; private set; } = TwitchShopState.FinalTwitchOff;

    /// <summary>
    /// Atualiza o estado do modo Twitch na loja, ativando ou desativando componentes conforme necessário.
    /// </summary>
    /// <param name="openOnBegin">Se o modo deve ser aberto no início.</param>
    public void UpdateTwitchMode(bool openOnBegin)
    {
        TwitchShopState logic;

        if (openOnBegin)
        {
            logic = TwitchShopState.InitialTwitchOn;
        }
        else
        {
            // FinalTwitchOn requires the Twitch manager to exist and be ready, and a poll to be
            // already running; anything else falls back to FinalTwitchOff.
            if (TwitchManager.Instance != null && TwitchManager.Instance.Ready && UpgradePollSystem.Instance.RunningPoll)
            {
                logic = TwitchShopState.FinalTwitchOn;
            }
            else
            {
                logic = TwitchShopState.FinalTwitchOff;
            }
        }

        // The event fires only on a real change, so repeated calls with the same outcome stay
        // silent.
        if (ShopState != logic)
        {
            ShopState = logic;
            onShopStateChanged.Invoke(ShopState);
        }
    }

    /// <summary>
    /// Inicia uma nova enquete (poll) baseada nos itens da loja.
    /// </summary>
    /// <param name="currentShopList">Lista de itens atuais da loja</param>
    public void StartPoll(List<BaseShopButton> currentShopList)
    {
        // With no poll system, no poll is started, but the shop is still hidden if the HUD exists.
        if (UpgradePollSystem.Instance == null || InGameHud.instance == null)
        {
            if (InGameHud.instance != null)
                InGameHud.instance.ShowShop(false);
            return;
        }

        bool usesLocalization = UpgradePollSystem.Instance.usePollStringsAsLocalizationKey;

        // IndexReference is zero-based and is what ShowWinner indexes with. Command is the flag
        // plus the one-based position, lowercased: flag "Item" at index 2 gives "item3".
        UpgradePollCommand[] commands = currentShopList.Select((shopItem) => new UpgradePollCommand
        {
            IndexReference = currentShopList.IndexOf(shopItem),
            Command = ((usesLocalization
                ? StringMap.getText(UpgradePollSystem.Instance.PollFlag)
                : UpgradePollSystem.Instance.PollFlag) + (currentShopList.IndexOf(shopItem) + 1)).ToLower(),
            Description = shopItem.GetText(" - "),
            cardObject = shopItem.gameObject
        }).ToArray();

        UpgradePollArgs args = new UpgradePollArgs
        {
            Commands = commands,
            StartMessage = UpgradePollSystem.Instance.pollStartMessage,
            RecapMessages = UpgradePollSystem.Instance.pollRecapMessages
        };

        if (usesLocalization)
        {
            args.StartMessage = StringMap.getText(args.StartMessage);
            args.RecapMessages = args.RecapMessages.Select(StringMap.getText).ToArray();
        }

        // A poll still running is finished first, so only one poll runs at a time.
        if (UpgradePollSystem.Instance.RunningPoll)
            UpgradePollSystem.Instance.FinishPoll();

        UpgradePollSystem.Instance.StartPoll(args);
        InGameHud.instance.ShowShop(false);
    }

    /// <summary>
    /// Finaliza a enquete em andamento.
    /// </summary>
    public void FinishPoll()
    {
        if (UpgradePollSystem.Instance == null)
            return;

        UpgradePollSystem.Instance.FinishPoll();
    }

    /// <summary>
    /// Exibe o item vencedor da enquete e o confirma como escolhido.
    /// </summary>
    /// <param name="currentShopList">Lista de itens da loja</param>
    public void ShowWinner(List<BaseShopButton> currentShopList)
    {
        if (UpgradePollSystem.Instance == null)
            return;

        int winnerIndex = UpgradePollSystem.Instance.Args.GetWinner(false).IndexReference;

        // An index past the end of the current list is ignored instead of throwing.
        if (winnerIndex >= currentShopList.Count)
            return;

        currentShopList[winnerIndex].CommitChoice();
    }
}
