/*
 * Works out, for an outgoing request command, which response commands must come back before that
 * request counts as answered, and then tracks them as they arrive. Create chooses the expected
 * responses for a request and passes them to the private constructor, which stores them as a list
 * of groups. Each bare command argument becomes a one-member group, and each command array becomes
 * one group holding all its members. OnRecv is then called with each incoming command; it strikes
 * that command out of the groups it visits and reports a finish as soon as any one group becomes
 * empty. Groups are therefore alternatives, while every member of one group must arrive. Because
 * OnRecv changes the stored groups, one instance tracks one request and cannot be reset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResponseMsgInfo
{
    /// <summary>
    /// The request command this instance was built for; it is set only in the constructor, and
    /// OnRecv never reads it.
    /// </summary>
    public MSG_COMMAND SendMsgCmd { get; private set; }

    /// <summary>
    /// Each HashSet is one group of commands that must all arrive, and the list holds the
    /// alternative groups. OnRecv removes members in place, so the sets shrink over the object's
    /// life, while the list itself is never added to after construction.
    /// </summary>
    List<HashSet<MSG_COMMAND>> m_ResponseMsgCmds = new List<HashSet<MSG_COMMAND>>();

    /// <summary>
    /// Builds the groups from the variadic arguments. Any argument that is neither a single
    /// MSG_COMMAND nor a sequence of them is skipped silently. With no usable argument the list
    /// stays empty, so OnRecv would never match or finish.
    /// </summary>
    private ResponseMsgInfo(MSG_COMMAND sendMsgCmd, params object[] args)
    {
        SendMsgCmd = sendMsgCmd;
        // Arguments are processed in order, so the groups in the list follow argument order, and
        // that order decides which groups OnRecv reaches before it stops.
        foreach (object obj in args)
        {
            // A lone command is boxed into the object array, so this test catches it and gives it
            // a group of its own. Several lone arguments therefore form several one-member
            // alternatives, as with CS_USE_SKILL.
            if (obj is MSG_COMMAND)
            {
                HashSet<MSG_COMMAND> tempSet = new HashSet<MSG_COMMAND>();
                tempSet.Add((MSG_COMMAND)obj);
                m_ResponseMsgCmds.Add(tempSet);
            }
            else if (obj is IEnumerable<MSG_COMMAND>)
            {
                // A MSG_COMMAND[] passes this test. Its members are copied into a fresh set, so
                // later removals leave the caller's array untouched, and a command repeated in the
                // array counts once.
                m_ResponseMsgCmds.Add(new HashSet<MSG_COMMAND>(obj as IEnumerable<MSG_COMMAND>));
            }
        }
    }

    /// <summary>
    /// Returns a new tracker for the given request, or null for any request command with no case
    /// below, so callers must check the result before calling OnRecv. Every call builds fresh sets,
    /// so two trackers for the same request never share state.
    /// </summary>
    public static ResponseMsgInfo Create(MSG_COMMAND sendMsgCmd)
    {
        ResponseMsgInfo responseMsgInfo = null;
        // Each case passes the expected responses in the constructor's grouping form: a command
        // array means all of these are needed, and separate arguments mean any one of these is
        // enough.
        switch (sendMsgCmd)
        {
            // Both login requests share one eight-member group, so the tracker finishes only after
            // all eight responses have arrived, in any order. No second group is given, so only
            // the full set ends this wait.
            case MSG_COMMAND.CS_LOGIN:
            case MSG_COMMAND.CS_XIGNCODE_LOGIN:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd,
                    new MSG_COMMAND[]
                    {
                        MSG_COMMAND.SC_LOGIN, MSG_COMMAND.SC_ALL_BASIC_DATA, MSG_COMMAND.SC_ALL_TEAM_DATA,
                        MSG_COMMAND.SC_ALL_NORMAL_MATCH, MSG_COMMAND.SC_UPDATE_MANAGER, MSG_COMMAND.SC_CASH_LIST,
                        MSG_COMMAND.SC_CHAIN_MISSION_LIST, MSG_COMMAND.SC_CHARACTER_CHAIN_LIST
                    });
                break;
            case MSG_COMMAND.CS_BOX:
                // One group of two, so both SC_BOX and SC_CARD must arrive before the tracker
                // finishes.
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd,
                    new MSG_COMMAND[]
                    {
                        MSG_COMMAND.SC_BOX, MSG_COMMAND.SC_CARD
                    });
                break;
            case MSG_COMMAND.CS_UPDATE_TEAM:
                // A single bare argument gives one group of one member, so the first
                // SC_UPDATE_TEAM finishes the tracker.
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_UPDATE_TEAM);
                break;
            case MSG_COMMAND.CS_MATCH_COMPLETE:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_MATCH_COMPLETE);
                break;
            case MSG_COMMAND.CS_MATCH_START:
                // Three groups. If SC_MATCH_START arrives first, it is removed from the first
                // group (one member left) and from the third (now empty), so the tracker finishes
                // without waiting for SC_UPDATE_STSP. SC_MATCHSTART_FAIL alone also finishes it
                // through the second group. If SC_UPDATE_STSP comes first, it only shrinks the
                // first group; the later SC_MATCH_START then empties that group and stops the loop
                // there.
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd,
                    new MSG_COMMAND[] {MSG_COMMAND.SC_MATCH_START, MSG_COMMAND.SC_UPDATE_STSP},
                    new MSG_COMMAND[] {MSG_COMMAND.SC_MATCHSTART_FAIL},
                    new MSG_COMMAND[] {MSG_COMMAND.SC_MATCH_START});
                break;
            case MSG_COMMAND.CS_ENCHANT:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd,
                    new MSG_COMMAND[] {MSG_COMMAND.SC_ENCHANT}, MSG_COMMAND.SC_ENCHANT_FAIL);
                break;
            case MSG_COMMAND.CS_UPDATE_MANAGER:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_UPDATE_MANAGER);
                break;
            case MSG_COMMAND.CS_USE_SKILL:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd,
                    MSG_COMMAND.SC_USE_SKILL, MSG_COMMAND.SC_USE_SKILL_FAIL);
                break;
            case MSG_COMMAND.CS_SELL_CARD:
                // All three responses sit in one group, so selling finishes only when the sale,
                // money and card responses have all arrived.
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd,
                    new MSG_COMMAND[]
                    {
                        MSG_COMMAND.SC_SELL_CARD, MSG_COMMAND.SC_UPDATE_MONEY, MSG_COMMAND.SC_CARD
                    });
                break;
            case MSG_COMMAND.CS_EVOLUTION:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd,
                    MSG_COMMAND.SC_EVOLUTION, MSG_COMMAND.SC_EVOLUTION_FAIL);
                break;
            case MSG_COMMAND.CS_DUMMY_LOGIN:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_DUMMY_LOGIN);
                break;
            case MSG_COMMAND.CS_REQUEST_STSP:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_REQUEST_STSP);
                break;
            case MSG_COMMAND.CS_MISSION_REWARD:
                // Two one-member arrays behave exactly like two bare arguments: the success or the
                // failure response, whichever comes first, ends the wait.
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd,
                    new MSG_COMMAND[] { MSG_COMMAND.SC_MISSION_REWARD },
                    new MSG_COMMAND[] { MSG_COMMAND.SC_MISSION_REWARD_FAIL });
                break;
            case MSG_COMMAND.CS_MISSION_REWARD_ALL:
                // Uses the same failure command as CS_MISSION_REWARD, so that failure response
                // alone cannot tell these two requests apart.
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd,
                    new MSG_COMMAND[] { MSG_COMMAND.SC_MISSION_REWARD_ALL },
                    new MSG_COMMAND[] { MSG_COMMAND.SC_MISSION_REWARD_FAIL });
                break;
            case MSG_COMMAND.CS_REFRESH_SPECIAL_MATCH:
                // The expected response name differs from the request name; only
                // SC_ALL_SPECIAL_MATCH ends this wait.
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_ALL_SPECIAL_MATCH);
                break;
            case MSG_COMMAND.CS_CHAIN_MISSION_LIST:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_CHAIN_MISSION_LIST);
                break;
            case MSG_COMMAND.CS_SPONSOR_LIST:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_SPONSOR_LIST);
                break;
            case MSG_COMMAND.CS_SPONSOR_CHANGE:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd,
                    new MSG_COMMAND[] { MSG_COMMAND.SC_SPONSOR_CHANGE },
                    new MSG_COMMAND[] { MSG_COMMAND.SC_SPONSOR_CHANGE_FAIL });
                break;
            case MSG_COMMAND.CS_SPONSOR_ADD:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_SPONSOR_ADD);
                break;
            case MSG_COMMAND.CS_SPONSOR_MISSION_REWARD:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd,
                    new MSG_COMMAND[] { MSG_COMMAND.SC_SPONSOR_MISSION_REWARD },
                    new MSG_COMMAND[] { MSG_COMMAND.SC_SPONSOR_MISSION_REWARD_FAIL });
                break;
            case MSG_COMMAND.CS_SPONSOR_MISSION_REWARD_ALL:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd,
                    new MSG_COMMAND[] { MSG_COMMAND.SC_SPONSOR_MISSION_REWARD_ALL },
                    new MSG_COMMAND[] { MSG_COMMAND.SC_SPONSOR_MISSION_REWARD_FAIL });
                break;
            case MSG_COMMAND.CS_FRIEND_AND_RECOMMEND:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_FRIEND_AND_RECOMMEND);
                break;
            case MSG_COMMAND.CS_FRIEND:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_FRIEND);
                break;
            case MSG_COMMAND.CS_FRIEND_REQUEST:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_FRIEND_REQUEST);
                break;
            case MSG_COMMAND.CS_FRIEND_RESPONSE:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_FRIEND_RESPONSE);
                break;
            case MSG_COMMAND.CS_FRIEND_DELETE:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_FRIEND_DELETE);
                break;
            case MSG_COMMAND.CS_UPDATE_PASSIVE:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_UPDATE_PASSIVE);
                break;
            case MSG_COMMAND.CS_ALLSTAR_CREATE:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_ALLSTAR_CREATE);
                break;
            case MSG_COMMAND.CS_ALLSTAR_LIST:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_ALLSTAR_LIST);
                break;
            case MSG_COMMAND.CS_MY_ALLSTAR:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_MY_ALLSTAR);
                break;
            case MSG_COMMAND.CS_ALLSTAR_JOIN:
                // Success and failure are two alternatives here, as with CS_USE_SKILL.
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd,  MSG_COMMAND.SC_ALLSTAR_JOIN, MSG_COMMAND.SC_ALLSTAR_JOIN_FAIL);
                break;
            case MSG_COMMAND.CS_ENTER_ROOM:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd,  MSG_COMMAND.SC_ENTER_ROOM);
                break;
            case MSG_COMMAND.CS_ALLSTAR_MATCH_START:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_ALLSTAR_MATCH_START, MSG_COMMAND.SC_ALLSTAR_MATCH_START_FAIL);
                break;
            case MSG_COMMAND.CS_ALLSTAR_MATCH_COMPLETE:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd,  MSG_COMMAND.SC_ALLSTAR_MATCH_COMPLETE);
                break;
            case MSG_COMMAND.CS_ALLSTAR_REWARD:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd,  MSG_COMMAND.SC_ALLSTAR_REWARD);
                break;
            case MSG_COMMAND.CS_ALLSTAR_GET_REWARD:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd,  MSG_COMMAND.SC_ALLSTAR_GET_REWARD);
                break;
            case MSG_COMMAND.CS_DEFAULT_CARD:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd,  MSG_COMMAND.SC_DEFAULT_CARD);
                break;
            case MSG_COMMAND.CS_TRANSFER_MARKET:
                // One group, so both transfer market responses are needed.
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd,
                    new MSG_COMMAND[]
                    {
                        MSG_COMMAND.SC_TRANSFER_MARKET, MSG_COMMAND.SC_TRANSFER_UPDATE
                    });
                break;
            case MSG_COMMAND.CS_TRANSFER_RELOAD:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_TRANSFER_RELOAD);
                break;
            case MSG_COMMAND.CS_TRANSFER_SLOT_PLUS:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_TRANSFER_SLOT_PLUS);
                break;
            case MSG_COMMAND.CS_TRANSFER_BUY:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_TRANSFER_BUY);
                break;
            case MSG_COMMAND.CS_MAIL_LOAD:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_MAIL_LOAD);
                break;
            case MSG_COMMAND.CS_MAIL_OPEN:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_MAIL_OPEN);
                break;
            case MSG_COMMAND.CS_MAIL_DELETE:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_MAIL_DELETE);
                break;
            case MSG_COMMAND.CS_MAIL_ITEM_RECEIVE:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_MAIL_ITEM_RECEIVE);
                break;
            case MSG_COMMAND.CS_MAIL_ITEM_RECEIVE_ALL:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_MAIL_ITEM_RECEIVE_ALL);
                break;
            case MSG_COMMAND.CS_MAIL_DELETE_ALL:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_MAIL_DELETE_ALL);
                break;
            case MSG_COMMAND.CS_MAIL_WRITE:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_MAIL_WRITE);
                break;
            case MSG_COMMAND.CS_FRIEND_FIND:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_FRIEND_FIND);
                break;
            case MSG_COMMAND.CS_SHOP_ST:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_SHOP_ST);
                break;
            case MSG_COMMAND.CS_SHOP_LP:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_SHOP_LP);
                break;

            case MSG_COMMAND.CS_EXTEND_INVEN:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_EXTEND_INVEN);
                break;
            case MSG_COMMAND.CS_EXTEND_FRIEND:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_EXTEND_FRIEND);
                break;
            case MSG_COMMAND.CS_PURCHASE_TRANSACTION:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_PURCHASE_TRANSACTION);
                break;

            // Two request commands map to the same single expected response.
            case MSG_COMMAND.CS_BUY_STONE:
            case MSG_COMMAND.CS_BUY_STONE_FOR_LEBI:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_BUY_STONE);
                break;
            case MSG_COMMAND.CS_SET_NICKNAME:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_SET_NICKNAME);
                break;
            case MSG_COMMAND.CS_REVIEW:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_REVIEW);
                break;
            case MSG_COMMAND.CS_PROFILE:
                // SC_PROFILE or SC_PROFILE_FAIL, whichever arrives first, finishes the tracker.
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_PROFILE, MSG_COMMAND.SC_PROFILE_FAIL);
                break;
            case MSG_COMMAND.CS_RECOMMEND_COUNT:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_RECOMMEND_COUNT);
                break;
            case MSG_COMMAND.CS_GACHA:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_GACHA, MSG_COMMAND.SC_GACHA_FAIL);
                break;
            case MSG_COMMAND.CS_COLLECTION_LIST:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_COLLECTION_LIST);
                break;
            case MSG_COMMAND.CS_COLLECTION_REWARD:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_COLLECTION_REWARD, MSG_COMMAND.SC_COLLECTION_REWARD_FAIL);
                break;
            case MSG_COMMAND.CS_TUTORIAL:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_TUTORIAL);
                break;
            case MSG_COMMAND.CS_DISPLAY:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_DISPLAY);
                break;
            case MSG_COMMAND.CS_COLOSSEUM_INFO:
                // Order inside an array does not matter because it becomes a set; both colosseum
                // responses are required.
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, new MSG_COMMAND[] {MSG_COMMAND.SC_COLOSSEUM_REMAIN_COUNT, MSG_COMMAND.SC_COLOSSEUM_INFO});
                break;
            case MSG_COMMAND.CS_COLOSSEUM_START:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_COLOSSEUM_START);
                break;
            case MSG_COMMAND.CS_COLOSSEUM_COMPLETE:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_COLOSSEUM_COMPLETE);
                break;
            case MSG_COMMAND.CS_COLOSSEUM_RESET:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_COLOSSEUM_RESET);
                break;
            case MSG_COMMAND.CS_COLOSSEUM_REWARD:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_COLOSSEUM_REWARD);
                break;
            case MSG_COMMAND.CS_COLOSSEUM_CHANGE_RANK_PAGE:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_COLOSSEUM_CHANGE_RANK_PAGE);
                break;
            case MSG_COMMAND.CS_CARD_LOCK:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_CARD_LOCK);
                break;
            case MSG_COMMAND.CS_TUTORIAL_RESET:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_TUTORIAL_RESET);
                break;
            case MSG_COMMAND.CS_GACHA_PAGE:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_GACHA_PAGE);
                break;
            case MSG_COMMAND.CS_ITEM_LIST:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_ITEM_LIST);
                break;
            // Again, two requests share one expected response.
            case MSG_COMMAND.CS_JUST_ENCHANT:
            case MSG_COMMAND.CS_ITEM_ENCHANT:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_ITEM_ENCHANT);
                break;
            case MSG_COMMAND.CS_ITEM_SELL:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_ITEM_SELL);
                break;
            case MSG_COMMAND.CS_ITEM_EVOL:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_ITEM_EVOL);
                break;
            case MSG_COMMAND.CS_ITEM_EQUIP:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_ITEM_EQUIP);
                break;
            case MSG_COMMAND.CS_REGISTER_SUPPORT:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_REGISTER_SUPPORT);
                break;
            case MSG_COMMAND.CS_GALAXY_INFO:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_GALAXY_INFO, MSG_COMMAND.SC_GALAXY_INFO_ERROR);
                break;

            case MSG_COMMAND.CS_GALAXY_MATCH_TARGET:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_GALAXY_MATCH_TARGET);
                break;
            case MSG_COMMAND.CS_GALAXY_MATCH_START:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_GALAXY_MATCH_START);
                break;
            case MSG_COMMAND.CS_GALAXY_MATCH_COMPLETE:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_GALAXY_MATCH_COMPLETE);
                break;
            case MSG_COMMAND.CS_GALAXY_LEAGUE_REWARD:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_GALAXY_LEAGUE_REWARD);
                break;
            case MSG_COMMAND.CS_GALAXY_LEAGUE_RESET:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_GALAXY_LEAGUE_RESET);
                break;
            case MSG_COMMAND.CS_GALAXY_RANK:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_GALAXY_RANK);
                break;

            case MSG_COMMAND.CS_SHOP_GLOBE:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_SHOP_GLOBE);
                break;
            case MSG_COMMAND.CS_USE_GIFTBOX:
                // Both gift box responses are required, in either order.
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, new MSG_COMMAND[] { MSG_COMMAND.SC_UPDATE_GIFTBOX, MSG_COMMAND.SC_USE_GIFTBOX });
                break;
            case MSG_COMMAND.CS_LOVE_RESULT:
                // A one-element array gives the same single group as a bare argument would.
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, new MSG_COMMAND[] { MSG_COMMAND.SC_LOVE_RESULT });
                break;
            case MSG_COMMAND.CS_REQUEST_BOSSMILEAGE:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, new MSG_COMMAND[] { MSG_COMMAND.SC_UPDATE_BOSSMILEAGE });
                break;
            case MSG_COMMAND.CS_EVENT_SCOUT_INFO:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_EVENT_SCOUT_INFO);
                break;
            case MSG_COMMAND.CS_BUY_EVENT_SCOUT:
                responseMsgInfo = new ResponseMsgInfo(sendMsgCmd, MSG_COMMAND.SC_BUY_EVENT_SCOUT);
                break;

            case MSG_COMMAND.CS_ARENA_INFO:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_ARENA_INFO);
                break;
            case MSG_COMMAND.CS_ARENA_TARGET_INFO:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_ARENA_TARGET_INFO);
                break;
            case MSG_COMMAND.CS_ARENA_MATCH_START:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_ARENA_MATCH_START);
                break;
            case MSG_COMMAND.CS_ARENA_MATCH_COMPLETE:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_ARENA_MATCH_COMPLETE);
                break;
            case MSG_COMMAND.CS_ARENA_REFRESH:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_ARENA_REFRESH);
                break;
            case MSG_COMMAND.CS_ARENA_DUMMY_LOAD:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_ARENA_DUMMY_LOAD);
                break;
            case MSG_COMMAND.CS_GC_COMPLETE:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_GC_COMPLETE);
                break;
            case MSG_COMMAND.CS_CARD_LIST:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_CARD_LIST);
                break;
            case MSG_COMMAND.CS_SPECIAL_ENCHANT:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_SPECIAL_ENCHANT);
                break;
            case MSG_COMMAND.CS_MANAGER_INFO:
                // This request waits for SC_UPDATE_MANAGER. That is the same response as
                // CS_UPDATE_MANAGER and one of the eight login responses, so the command alone
                // does not show which of these requests it answers.
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_UPDATE_MANAGER);
                break;
            case MSG_COMMAND.CS_MATCH_PACKAGE:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_MATCH_PACKAGE);
                break;
            case MSG_COMMAND.CS_DEFAULT_PACKAGE:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_DEFAULT_PACKAGE);
                break;
            case MSG_COMMAND.CS_SERVERDATE:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_SERVERDATE);
                break;
            case MSG_COMMAND.CS_SHOP_MATCH:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_SHOP_MATCH);
                break;
            case MSG_COMMAND.CS_SHOP_MATCH_LIST:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_SHOP_MATCH_LIST);
                break;
            case MSG_COMMAND.CS_QUIE_REWARD:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_QUIE_REWARD);
                break;
            case MSG_COMMAND.CS_BBS_LIST_BEST:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_BBS_LIST_BEST);
                break;
            case MSG_COMMAND.CS_BBS_LIST:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_BBS_LIST);
                break;
            case MSG_COMMAND.CS_BBS_DEL:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_BBS_DEL);
                break;
            case MSG_COMMAND.CS_BBS_ADD:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_BBS_ADD);
                break;
            case MSG_COMMAND.CS_BBS_RECOMMEND:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_BBS_RECOMMEND);
                break;
            case MSG_COMMAND.CS_BUY_VIP_STORE:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_BUY_VIP_STORE);
                break;

            case MSG_COMMAND.CS_ITEM_COMBINE:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_ITEM_COMBINE);
                break;
            case MSG_COMMAND.CS_CHARACTER_CHAIN:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_CHARACTER_CHAIN);
                break;
            case MSG_COMMAND.CS_MINI_COLLECTION:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_MINI_COLLECTION);
                break;
            case MSG_COMMAND.CS_CHANNEL_JOIN:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_CHANNEL_JOIN);
                break;
            case MSG_COMMAND.CS_CHANNEL_DISCONNECT:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_CHANNEL_DISCONNECT);
                break;
            case MSG_COMMAND.CS_TALK_SWITCH:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_TALK_SWITCH);
                break;
            case MSG_COMMAND.CS_VIP_STORE_BUYABLE:
                responseMsgInfo = new ResponseMsgInfo(
                    sendMsgCmd, MSG_COMMAND.SC_VIP_STORE_BUYABLE);
                break;
            // Unlisted requests leave the variable null, and that null is what Create returns.
            default:
                break;
        }

        return responseMsgInfo;
    }

    /// <summary>
    /// Feeds one received command into the tracker. outHasThisCmd becomes true when the command was
    /// still pending in at least one visited group. outNeedClear becomes true when that removal
    /// emptied a group, meaning the request is answered. A command that is not expected, or that
    /// already arrived and was removed everywhere, leaves both false and changes nothing.
    /// </summary>
    public void OnRecv(MSG_COMMAND recvMsgCmd, out bool outHasThisCmd, out bool outNeedClear)
    {
        // Both out values must be assigned on every path, including when the group list is empty.
        outHasThisCmd = false;
        outNeedClear = false;
        // Only the sets change inside the loop, not the list, so removing members while
        // enumerating the list is allowed.
        foreach (HashSet<MSG_COMMAND> cmdSet in m_ResponseMsgCmds)
        {            
            // HashSet.Remove returns true only when the command was present. A command listed in
            // several groups is therefore struck from each group reached before the loop stops.
            if (cmdSet.Remove(recvMsgCmd) == true)
            {
                // Set even when the group still has members, so a partial match is still reported
                // as expected traffic.
                outHasThisCmd = true;

                // 하나라도 모두 삭제 됐다면
                if (cmdSet.Count == 0)
                {
                    // One empty group is enough, because the other groups are alternatives and
                    // need not be complete.
                    outNeedClear = true;
                    // Stops at the first emptied group, so groups after it keep this command. In
                    // the CS_MATCH_START case the emptied group is the last one, so nothing later
                    // is skipped there.
                    break;
                }
            }
        }
    }
}
